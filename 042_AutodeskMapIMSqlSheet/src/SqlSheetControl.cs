/*
 * Hosts an interactive SQL worksheet as a Windows Forms user control. Text from the input box, a
 * history entry or a script file goes to the SqlEngine, and the engine reports back through
 * events; each is moved onto the UI thread before it touches the output box, status bar, history
 * list or column info panel. Init must run after construction: it sets the data directory, loads
 * login users, options and history, then restores the saved input text and splitter sizes, and
 * Done writes those back. On each connection change the scripts menu, structure view,
 * recent-connection items and syntax coloring patterns are rebuilt for the new database type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Data.Tools;
using JetBrains.Annotations;
using static Autodesk.Gis.Map.HiPPI.HiDpi;

namespace Autodesk.Map.IM.SqlSheet
{
	/// <summary>
	/// Several engine handlers pass their payload through a single instance field and then run a
	/// parameterless method, so each such field holds only the argument of the latest event of its
	/// kind.
	/// </summary>
	public class SqlSheetControl : UserControl
	{
        /// <summary>
        /// Scale factors are read again on every access, so each use sees the current monitor DPI
        /// scale.
        /// </summary>
        private double FactorX => GetMonitorDpiXScale(IntPtr.Zero);
        private double FactorY => GetMonitorDpiYScale(IntPtr.Zero);
		//
		public event EventHandler ConnectionChanged;
		//
		private SqlEngine _Engine;
        /// <summary>
        /// Latest output chunk from the engine, kept here because UpdateOutputThreadSafe takes no
        /// arguments and reads it after the hop to the UI thread.
        /// </summary>
        private string _DisplayValue="";
        /// <summary>
        /// Per machine-user settings store: layout sizes and toggles under the SqlSheet section,
        /// plus five recent connections per database type.
        /// </summary>
        private Disk _DiskSettings = new Disk();
		/// <summary>
		/// File the input box was opened from or saved to; while empty, Save falls through to Save
		/// As.
		/// </summary>
		private string _InputFileName="";
		private StructureView _StructureView;
		/// <summary>
		/// Layout defaults in pixels at 96 DPI. Readonly fields can still be assigned in the
		/// constructor, where they are scaled by FactorX or FactorY; for example 240 at a factor of
		/// 1.5 becomes 360.
		/// </summary>
		private readonly int _initialPanelRightWidth = 240;
		private readonly int _preferredWidthStructureTree = 200;
		private readonly int _preferredHeightInputTextBox = 100;
		private readonly int _preferredHeightDetailPanel = 150;
		private readonly int _preferredHeightPanelHistory = 100;
		/// <summary>
		/// The five recent-connection menu items in display order, index 0 being the newest; it
		/// stays empty until LoadRecentConnections first runs.
		/// </summary>
		private ArrayList _RecentList=new ArrayList();
		/// <summary>
		/// Single-slot argument holders: a handler stores its argument and then calls the matching
		/// method, directly or through Invoke, which waits until that method has read it.
		/// </summary>
		private MarkErrorEventArgs _MarkErrorArgs;
		private SimpleStringEventArgs _SimpeStringEventArgs;
		private KeyValueEventArgs _KeyValueEventArgs;
		private UpdateStatusBarEventArgs _UpdateStatusBarEventArgs;
		private string _DefaultTable="";
		/// <summary>
		/// Latest statement reported by the engine, read by UpdateHistoryList.
		/// </summary>
		private string _HistoryValue="";
		/// <summary>
		/// Last file opened, offered as the initial name of the next Open dialog if it still
		/// exists.
		/// </summary>
		private string _LastFileName="";
	/// <summary>
	/// Database type whose scripts currently fill the Scripts menu; it starts empty so the first
	/// LoadScriptItems call always builds the menu.
	/// </summary>
	private string _LastUsedDatabaseType = "";
	/// <summary>
	/// Text of the last Find dialog search, reused by Find Next.
	/// </summary>
	private string _FindText = "";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEdit;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecute;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEditUndo;
		private System.Windows.Forms.ToolStripSeparator MenuItemEditCutSeparator;
		private SyntaxColoringTextBox textBoxInput;
		private System.Windows.Forms.RichTextBox textBoxOutput;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteExecute;
		private System.Windows.Forms.ToolStripSeparator MenuItemExecuteHistorySeparator;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteCancel;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEditCut;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEditCopy;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEditPaste;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEditDelete;
		private System.Windows.Forms.ToolStripSeparator MenuItemEditFindSeparator;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEditFind;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEditFindNext;
		private System.Windows.Forms.ToolStripSeparator MenuItemSelectAllSeparator;
		private System.Windows.Forms.ToolStripMenuItem MenuItemSelectAll;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEditClear;
		private System.Windows.Forms.ContextMenuStrip ContextMenuStripEdit;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteCommit;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteRollback;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteHistory;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecutePreviousCommand;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteNextCommand;
		private System.Windows.Forms.ToolStripSeparator MenuItemExecuteSpoolOnSeparator;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteSpoolOn;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteSpoolOff;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteSpoolClear;
		private System.Windows.Forms.ToolStripSeparator MenuItemExecuteCancelSeparator;
		private System.Windows.Forms.TreeView treeViewStructure;
		private System.Windows.Forms.ToolStripMenuItem MenuItemTools;
		internal System.Windows.Forms.ToolStripMenuItem MenuItemToolsCreateUser;
		private System.Windows.Forms.ToolStripSeparator MenuItemToolsDumpImportSeparator;
		internal System.Windows.Forms.ToolStripMenuItem MenuItemToolsDumpImport;
		internal System.Windows.Forms.ToolStripMenuItem MenuItemToolsDumpExport;
		private System.Windows.Forms.ToolStripSeparator MenuItemToolsSpoolFileSeparator;
		private System.Windows.Forms.ToolStripMenuItem MenuItemToolsSpoolFile;
		private System.Windows.Forms.ToolStripMenuItem MenuItemToolsLogFile;
		private System.Windows.Forms.ToolStripSeparator MenuItemToolsSqlSpySeparator;
		internal System.Windows.Forms.ToolStripMenuItem MenuItemToolsSqlSpy;
		internal System.Windows.Forms.ToolStripMenuItem MenuItemToolsSqlErrorSpy;
		private System.Windows.Forms.ToolStripSeparator MenuItemToolsOptionsSeparator;
		private System.Windows.Forms.ToolStripMenuItem MenuItemToolsOptions;
		private System.Windows.Forms.ToolStripMenuItem MenuItemScripts;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFile;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileConnect;
		private System.Windows.Forms.ToolStripSeparator MenuItemFileOpenSeparator;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileOpen;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileSave;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileSaveAs;
		private System.Windows.Forms.ToolStripSeparator MenuItemFileSaveOutputAsSeparator;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileSaveOutputAs;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton ToolStripButtonConnect;
		private System.Windows.Forms.ToolStripButton ToolStripButtonExecute;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripProgressBar MainProgressBar;
		private System.Windows.Forms.ToolStripStatusLabel MainStatusLabel;
		private System.Windows.Forms.ComboBox listTopic;
		private System.Windows.Forms.ToolStripSeparator MenuItemFileRecentConnectionSeparator;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileRecentConnection1;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileRecentConnection2;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileRecentConnection3;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileRecentConnection4;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileRecentConnection5;
		private DetailInfoControl detailInfoControl1;
		private System.Windows.Forms.ToolStripMenuItem MenuItemExecuteExecuteCurrent;
		private System.Windows.Forms.ToolStripMenuItem MenuItemToolsSyntaxColoring;
		private System.Windows.Forms.ToolStripMenuItem MenuItemEditReplace;
		private ColumnInfoControl columnInfoControl1;
		private System.Windows.Forms.Panel panelInner;
		private System.Windows.Forms.Splitter splitterVertical;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Splitter splitterHorizontal;
		private System.Windows.Forms.Splitter splitterTree;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel placeholderColumnInfo;
		public System.Windows.Forms.ToolStripMenuItem MenuItemExecuteExecuteSqlPlus;
		internal System.Windows.Forms.ToolStripMenuItem MenuItemToolsGatherTableStatistics;
		private System.Windows.Forms.Splitter splitterHistory;
		private System.Windows.Forms.ListBox listBoxHistory;
		private System.Windows.Forms.Panel panelHistory;
		private System.Windows.Forms.ToolStripMenuItem histroyListToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripHistory;
		private System.Windows.Forms.ToolStripMenuItem executeSQLToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyToInputboxToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearListToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFileConnectAsSystem;
		internal System.Windows.Forms.ToolStripMenuItem MenuItemToolsCreateTablespace;
    //
    //
    public SqlSheetControl()
        {
                this._Engine = new SqlEngine(this);

                // InitializeComponent has to come before SetMenuButtonImages and the hookups
                // below, because they all reference designer-created controls.
                this.InitializeComponent();
                this.SetMenuButtonImages();

                this._Engine.ReceivedOutput += new ReceivedOutputEventHandler(this._Engine_ReceivedOutput);
                this._Engine.ExecuteFinished += new EventHandler(this._Engine_ExecuteFinished);

                // The Edit menu shares the context menu strip shown on right-click in both text
                // boxes, so its items and shortcuts exist only once.
                this.MenuItemEdit.DropDown = this.ContextMenuStripEdit;
                // StructureView is handed the topic combo, structure tree and both info controls;
                // this class later drives it through RefreshStructureView and ReadOnly.
                this._StructureView = new Autodesk.Map.IM.SqlSheet.StructureView(this, this.listTopic, this.treeViewStructure, this.columnInfoControl1, this.detailInfoControl1);
                this._Engine.ConnectionChanged += new EventHandler(this._Engine_ConnectionChanged);
                this._Engine.OptionsChanged += new EventHandler(this._Engine_OptionsChanged);
                this._Engine.MarkError += new MarkErrorEventHandler(this._Engine_MarkError);
                this._Engine.AppendInput += new SimpleStringEventHandler(this._Engine_AppendInput);
                this._Engine.UpdateStatusBar += new UpdateStatusBarEventHandler(this._Engine_UpdateStatusBar);
                this._Engine.ClearOutput += new EventHandler(this._Engine_ClearOutput);
                this._Engine.ShowGrid += new SimpleStringEventHandler(this._Engine_ShowGrid);
                this._Engine.AddListItem += new SimpleStringEventHandler(this._Engine_AddListItem);
                this._Engine.AddParameter += new KeyValueEventHandler(this._Engine_AddParameter);
                this._Engine.ReceivedHistoryItem += new SimpleStringEventHandler(this._Engine_ReceivedHistoryItem);
                // Routes the column info help button to the standard HelpRequested event, raised
                // with the current cursor position.
                this.columnInfoControl1.HelpButton.Click += new EventHandler(HelpButtonClick);
                // The detail control starts at a height of 10 pixels.
                this.detailInfoControl1.Height = 10;

				// Scales each default once. Init uses them only as fallbacks when no stored size
				// exists; for example a tree width of 200 at FactorX 1.25 becomes 250.
				this._initialPanelRightWidth = Convert.ToInt32(this._initialPanelRightWidth * FactorY);
				this._preferredWidthStructureTree = Convert.ToInt32(this._preferredWidthStructureTree * FactorX);
				this._preferredHeightInputTextBox = Convert.ToInt32(this._preferredHeightInputTextBox * FactorY);
				this._preferredHeightDetailPanel = Convert.ToInt32(this._preferredHeightDetailPanel * FactorY);
				this._preferredHeightPanelHistory = Convert.ToInt32(this._preferredHeightPanelHistory * FactorY);
        }

        private void HelpButtonClick(object sender, EventArgs e)
        {
           HelpEventArgs hlpevent = new HelpEventArgs(Cursor.Position);
           OnHelpRequested(hlpevent);
        }

		/// <summary>
		/// Shows or hides the column info side panel, its splitter and buttons, and the detail
		/// control, yet reading returns only the detail control's visibility. Showing thins the
		/// horizontal splitter to 5 pixels and widens the right panel to at least its scaled
		/// initial width; hiding sets the splitter to 10. Each set also re-inits the detail control
		/// and selects the first topic if there is one.
		/// </summary>
		public bool ShowAssistentTools
		{
			get
			{
				return this.detailInfoControl1.Visible;
			}
			set
			{
				if (value)
				{
					this.splitterHorizontal.Height = 5;
					if (this.panelRight.Width < this._initialPanelRightWidth)
					{
						this.panelRight.Width = this._initialPanelRightWidth;
					}
				}
				else
				{   this.splitterHorizontal.Height = 10;
				}
				
				this.columnInfoControl1.panelRight.Visible=value;
				this.columnInfoControl1.splitterVertical.Visible=value;
				this.columnInfoControl1.panelButtons.Visible=value;
				this.detailInfoControl1.Visible = value;
				this.detailInfoControl1.Init(this);
				if (this.listTopic.Items.Count>0)
				{
					this.listTopic.SelectedIndex=0;
				}
			}
		}

		internal StructureView StructureView
		{
			get
			{
				return this._StructureView;
			}
		}
		public string DefaultTable
		{
			get
			{
				return this._DefaultTable;
			}
			set
			{
				this._DefaultTable = value;
			}
		}

		/// <summary>
		/// Refreshing the structure view menus right after the engine flag changes keeps their
		/// enabled state in step with the new mode.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return this._Engine.ReadOnly;
			}
			set
			{
				this._Engine.ReadOnly = value;
				this._StructureView.RefreshMenus();
			}
		}

		public bool AllowInputBoxParameters
		{
			get
			{
				return Engine.AllowInputBoxParameters;
			}
			set
			{
				Engine.AllowInputBoxParameters = value;
			}
		}

		public bool AllowUndefinedParameters
		{
			get
			{
				return Engine.AllowUndefinedParameters;
			}
			set
			{
				Engine.AllowUndefinedParameters = value;
			}
		}

		/// <summary>
		/// The value is the width of the whole right panel, which holds the tree, topic list and
		/// column info; it is persisted as SplitWidth.
		/// </summary>
		private int WidthStructureTree
		{
			get
			{
				return this.panelRight.Width;
			}
			set
			{
				this.panelRight.Width=value;
			}
		}

		/// <summary>
		/// Persisted as SplitHeight.
		/// </summary>
		private int HeightInputTextBox
		{
			get
			{
				return this.InputTextBox.Height;
			}
			set
			{
				this.InputTextBox.Height=value;
			}
		}

		/// <summary>
		/// Height of the panel holding the column info control, persisted as SplitHeightDetail.
		/// </summary>
		private int HeightDetailPanel
		{
			get
			{
				return this.placeholderColumnInfo.Height;
			}
			set
			{
				this.placeholderColumnInfo.Height=value;
			}
		}

		public MenuStrip MenuStrip
		{
			get
			{
				return this.menuStrip1;
			}
		}

		public ToolStrip ToolStrip
		{
			get
			{
				return this.toolStrip1;
			}
		}

		public ToolStripProgressBar ProgressBar
		{
			get
			{
				return this.MainProgressBar;
			}
		}
		
		public Parameters Parameters
		{
			get
			{
				return this._Engine.Parameters;
			}
		}

		/// <summary>
		/// Write-only. After setting the label it repaints the strip and pumps pending messages
		/// with Application.DoEvents, so the text appears during long work on the UI thread; that
		/// pump may also run other queued UI events before the setter returns.
		/// </summary>
		public string StatusText
		{
			set
			{
				this.MainStatusLabel.Text=value;
				this.statusStrip1.Refresh();
				Application.DoEvents();
			}
		}
		
		/// <summary>
		/// Reads true if either the menu item or the toolbar button is enabled, but writes all
		/// three connect entries, including Connect As System, which EnableMenuItems sets
		/// separately from the system connection.
		/// </summary>
		public bool ConnectControlsEnabled
		{
			get
			{
				return this.MenuItemFileConnect.Enabled || this.ToolStripButtonConnect.Enabled;
			}
			set
			{
				this.MenuItemFileConnect.Enabled=value;
				this.ToolStripButtonConnect.Enabled=value;
				this.MenuItemFileConnectAsSystem.Enabled = value;
			}
		}
		public ToolStripMenuItem FileMenuItem
		{
				get
				{
					return this.MenuItemFile;
				}
		}
		
		/// <summary>
		/// Uses the installation data directory plus a SqlSheet subfolder, as built by
		/// DataDirectory.
		/// </summary>
		public void Init()
		{
			Init(this.DataDirectory);
		}

		/// <summary>
		/// dataDirectory must end with a path separator because file names are appended to it
		/// directly. Options are loaded before the F4 check that reads them. The layout defaults
		/// are the DPI-scaled sizes from the constructor. A relative dataDirectory is made absolute,
		/// so that its folders are made under Mono's MONO_IOMAP too.
		/// </summary>
		public void Init(string dataDirectory)
		{
			// The folder is resolved and created before anything below reads or writes files in
			// it.
			dataDirectory = Path.GetFullPath(dataDirectory);
			if (!Directory.Exists(dataDirectory))
			{
				Directory.CreateDirectory(dataDirectory);
			}

			this._Engine.DataDirectory = dataDirectory;
			this._Engine.LoginUsers.Load(this._Engine.DataDirectory+"SqlSheet.users");
			this._Engine.Options=Options.Load(this._Engine.DataDirectory+"SqlSheet.opt");
			// Loads the command history used by Previous/Next Command and the history dialog.
			this._Engine.Tools.LoadHistory();
			// The designer assigns F4 to Clear; here it is only removed, and
			// _Engine_OptionsChanged later sets or clears it again whenever the options change.
			if (!this._Engine.Options.EnableF4)
			{
				this.MenuItemEditClear.ShortcutKeys = (((System.Windows.Forms.Keys.None)));
			}
			// Unpacks bundled scripts for this assembly version and leaves the Scripts menu
			// disabled until a connection loads its items.
			this.CreateScripts();
				
			this._Engine.LogWriteLine("--------------------------------------------------------------------------------");
			this._Engine.LogWriteLine("Startup:"+DateTime.Now.ToString());
			this._Engine.LogWriteLine("--------------------------------------------------------------------------------");

			// Restores layout from the per machine-user store; any missing key falls back to the
			// DPI-scaled defaults from the constructor.
			this.WidthStructureTree = this._DiskSettings.ReadInt32("SqlSheet", "SplitWidth",
																   Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this._preferredWidthStructureTree);
			this.HeightInputTextBox = this._DiskSettings.ReadInt32("SqlSheet", "SplitHeight",
																   Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this._preferredHeightInputTextBox);
			this.HeightDetailPanel = this._DiskSettings.ReadInt32("SqlSheet", "SplitHeightDetail",
																  Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this._preferredHeightDetailPanel);
			this.panelHistory.Height = this._DiskSettings.ReadInt32("SqlSheet", "HeightHistortyList",
																   Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this._preferredHeightPanelHistory);

			// Syntax coloring defaults to on and the history list to off. A changed Checked value
			// on the history item fires its CheckedChanged handler, which shows or hides the
			// history panel and splitter.
			this.MenuItemToolsSyntaxColoring.Checked = this._DiskSettings.ReadBoolean("SqlSheet", "UseSyntaxColoring",
																				 Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, true);
			this.histroyListToolStripMenuItem.Checked = this._DiskSettings.ReadBoolean("SqlSheet", "HistoryList",
																				 Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, false);
			// Applied explicitly because CheckedChanged runs only when the stored value differs
			// from the current check state.
			this.InputTextBox.SyntaxColoring = this.MenuItemToolsSyntaxColoring.Checked;

			// The input text is loaded before CheckFileSizes, so an oversized SqlSheet.dat still
			// fills this session's input even if the user then agrees to delete it.
			this.LoadLastInputText();
			this.CheckFileSizes();
		}
		/// <summary>
		/// Determines the preferred size for the image to be drawn.
		/// </summary>
		/// <returns>The 16 pixel image size scaled to the monitor DPI.</returns>
		private Size GetPreferredImageScalingSize()
		{
			// Example: with FactorX 1.5 and FactorY 1.25 this gives 24 by 20.
			return new Size(Convert.ToInt32((16 * FactorX)), Convert.ToInt32((16 * FactorY)));
		}
		/// <summary>
		/// The spy items and Connect As System depend only on a system connection being present;
		/// database-specific menu states come from the DbSpecific helper, and only when a normal
		/// connection is open.
		/// </summary>
		private void EnableMenuItems()
		{
			this.MenuItemToolsSqlSpy.Enabled=(this.SysConnection!=null);
			this.MenuItemToolsSqlErrorSpy.Enabled=(this.SysConnection!=null);
			this.MenuItemFileConnectAsSystem.Enabled=(this.SysConnection!=null);

			if (Connection!=null)
			{
				_Engine.DbSpecific.InitMenus(this);
			}
		}

		/// <summary>
		/// Pushes the current connection's display name onto the top of the recent list. It returns
		/// early when the database type has no login control, or when the name is already listed
		/// (compared case-insensitively in the current culture), in which case the existing entry
		/// keeps its place instead of moving up.
		/// </summary>
		private void AddRecentConnection()
		{
			DbProperties dbProperties=this.Engine.DbTools.GetDbProperties(this.Engine.Connection.Identifier.DatabaseType);
			if (dbProperties.LoginControl==null)
			{
				return;
			}

			foreach (ToolStripMenuItem menuItem in this._RecentList)
			{
				if (menuItem.Tag.ToString().Equals(this.Engine.DbTools.Specific.GetConnectionDisplayName(),StringComparison.CurrentCultureIgnoreCase))
				{
					return;
				}
			}
			// Shifts entries down one slot, working from the bottom up, so the fifth is dropped.
			// With five items, slot 5 takes slot 4's tag and so on down to slot 2 taking slot 1's;
			// the loop leaves i at 0, so the new first entry is labelled 1.
			int i=0;
			i=this._RecentList.Count-1;

			for(;i>0;i--)
			{
				ToolStripMenuItem menuItemUp=(ToolStripMenuItem)_RecentList[i];
				ToolStripMenuItem menuItemDown=(ToolStripMenuItem)_RecentList[i-1];
				menuItemUp.Tag = menuItemDown.Tag;
				menuItemUp.Text = (i+1).ToString()+" - "+menuItemUp.Tag;
				// Slots whose shifted tag is empty stay hidden.
				menuItemUp.Visible=menuItemUp.Tag.ToString()!="";
				menuItemUp.Enabled=this.MenuItemFileConnect.Enabled;
			}
			MenuItemFileRecentConnection1.Tag = this.Engine.DbTools.Specific.GetConnectionDisplayName();
			MenuItemFileRecentConnection1.Text = (i+1).ToString()+" - "+MenuItemFileRecentConnection1.Tag.ToString();
			MenuItemFileRecentConnection1.Visible=true;
			MenuItemFileRecentConnection1.Enabled=this.MenuItemFileConnect.Enabled;
		}

		/// <summary>
		/// Rebuilds the recent list from settings keyed by database type, for example
		/// OracleConnection1 to OracleConnection5, so each type keeps its own five entries.
		/// Handlers are detached from the old items before the list is refilled and reattached
		/// afterwards, leaving one click handler per item across repeated loads. A null connection
		/// leaves the list unchanged.
		/// </summary>
		private void LoadRecentConnections(Data.Provider.Connection connection)
		{
			if (connection==null)
			{
				return;
			}

			foreach (ToolStripMenuItem menuItem in this._RecentList)
			{
				menuItem.Click -= new EventHandler(MenuItemFileRecentConnection_Click);
			}
			this._RecentList.Clear();
			this._RecentList.Add(this.MenuItemFileRecentConnection1);
			this._RecentList.Add(this.MenuItemFileRecentConnection2);
			this._RecentList.Add(this.MenuItemFileRecentConnection3);
			this._RecentList.Add(this.MenuItemFileRecentConnection4);
			this._RecentList.Add(this.MenuItemFileRecentConnection5);
			int i=0;

			foreach (ToolStripMenuItem menuItem in this._RecentList)
			{
				i++;
				menuItem.Tag = this._DiskSettings.ReadString("SqlSheet",connection.Identifier.DatabaseType+"Connection"+i.ToString(), Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, "");
				// The tag is normalized to a string because the Equals and Visible checks call
				// ToString on it.
				menuItem.Tag = menuItem.Tag.ToString();
				menuItem.Text = i.ToString()+" - "+menuItem.Tag;
				menuItem.Visible=menuItem.Tag.ToString()!="";
				menuItem.Enabled=this.MenuItemFileConnect.Enabled;
				menuItem.Click += new EventHandler(MenuItemFileRecentConnection_Click);
			}
		}
		/// <summary>
		/// Writes the five tags under the keys of the given connection's type. It is called before
		/// a new connection replaces the current one, so the outgoing type's list is stored before
		/// LoadRecentConnections switches to the new type; a null connection saves nothing.
		/// </summary>
		private void SaveRecentConnections(Data.Provider.Connection connection)
		{
			if (connection==null)
			{
				return;
			}

			int i=0;
			foreach (ToolStripMenuItem menuItem in this._RecentList)
			{
				i++;
				this._DiskSettings.Write("SqlSheet",connection.Identifier.DatabaseType+"Connection"+i.ToString(), Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, menuItem.Tag.ToString());
			}
		}
		/// <summary>
		/// Builds a CONNECT command from the stored display name through the database-specific
		/// helper and runs it like typed SQL.
		/// </summary>
		private void MenuItemFileRecentConnection_Click(object sender,EventArgs e)
		{
			SaveRecentConnections(this.Connection);
			ToolStripMenuItem recentConnectionItem=(ToolStripMenuItem)sender;
			this.Execute("CONNECT "+this._Engine.DbSpecific.CreateConnectText((string)recentConnectionItem.Tag));
		}

		/// <summary>
		/// Offers to delete the saved input text file once it exceeds 50,000,000 bytes; answering
		/// No keeps it, and SaveInputText rewrites it from the input box on Done either way.
		/// </summary>
		private void CheckFileSizes()
		{
			string filename=this._Engine.DataDirectory+"SqlSheet.dat";

			if (File.Exists(filename))
			{
				FileInfo info=new FileInfo(filename);
				if (info.Length>50000000)
				{
					if (MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.LogFileLargerThan50Mb, filename), Properties.Resources.DialogTitleInformation, MessageBoxButtons.YesNo)==DialogResult.Yes)
					{
						File.Delete(filename);
					}
				}
			}
		}

		/// <summary>
		/// Reads with Encoding.Default, the same encoding SaveInputText writes with, then moves the
		/// caret to the start and scrolls there.
		/// </summary>
		private void LoadLastInputText()
		{
			string filename=this._Engine.DataDirectory+"SqlSheet.dat";

			if (File.Exists(filename))
			{
				StreamReader reader=new StreamReader(filename,System.Text.Encoding.Default);
				this.InputTextBox.Clear();
				this.InputTextBox.AppendText(reader.ReadToEnd());
				reader.Close();
			}
			this.InputTextBox.SelectionStart=0;
			this.InputTextBox.SelectionLength=0;
			this.InputTextBox.ScrollToCaret();
		}

		/// <summary>
		/// Copies embedded .SQL resources into the data directory's Scripts tree, but only while
		/// the marker file for the current assembly version is missing. The marker is written
		/// before the copy loop. Files already on disk are left untouched, so a user's edited
		/// script survives a version change.
		/// </summary>
		private void CreateScripts()
		{
			string scriptDir=(this._Engine.DataDirectory+"Scripts\\");
			string spatialDir = Autodesk.Map.IM.SqlSheet.Properties.Resources.SpatialDirectory;
			string systemDir = Autodesk.Map.IM.SqlSheet.Properties.Resources.SystemDirectory;
			string installedVersionFileName = this._Engine.DataDirectory+"Scripts\\Version."+this.GetType().Assembly.GetName().Version.ToString();

			if (!Directory.Exists(scriptDir))
			{
				Directory.CreateDirectory(scriptDir);
			}

			if (!File.Exists(installedVersionFileName))
			{
				StreamWriter versionWriter=new StreamWriter(installedVersionFileName,false,System.Text.Encoding.Default);
				versionWriter.Write("Do not delete this File !!");
				versionWriter.Close();

				System.Reflection.Assembly assembly=this._Engine.GetType().Assembly;
				foreach(string resourceString in assembly.GetManifestResourceNames())
				{
					if (resourceString.ToUpper().EndsWith(".SQL", StringComparison.Ordinal))
					{
						// Example: a resource named with the namespace prefix followed by
						// Scripts.Oracle.Spatial.Index.sql becomes
						// Scripts\Oracle\<SpatialDirectory>\Index.sql. The .sql ending and the
						// prefix are dropped, dots turn into backslashes, the extension is added
						// back, and the inner System and Spatial folder names are swapped for the
						// resource values.
						string relativeFilename="";
						relativeFilename=resourceString.Replace(".sql","");
						relativeFilename=relativeFilename.Replace("Autodesk.Map.IM.SqlSheet.","");
						relativeFilename=relativeFilename.Replace(".","\\");
						relativeFilename+=".sql";
						relativeFilename=relativeFilename.Replace("\\System\\","\\"+systemDir+"\\");
						relativeFilename = relativeFilename.Replace("\\Spatial\\", "\\" + spatialDir + "\\");
						StreamReader reader=new StreamReader(assembly.GetManifestResourceStream(resourceString));

						// Creates each folder level under the data directory in turn. The trailing
						// separator is cut from DataDirectory first so each join adds exactly one
						// backslash; Scripts\Oracle\X yields ...\Scripts, then ...\Oracle, then
						// ...\X.
						string filename=relativeFilename.Substring(0,relativeFilename.LastIndexOf("\\", StringComparison.Ordinal));
						string tempFilename=this._Engine.DataDirectory.Substring(0,this._Engine.DataDirectory.Length-1);
						foreach (string dir in filename.Split('\\'))
						{
							tempFilename=tempFilename+"\\"+dir;
							if (!Directory.Exists(tempFilename))
							{
								Directory.CreateDirectory(tempFilename);
							}
						}

						if (!File.Exists(this._Engine.DataDirectory+relativeFilename))
						{
							StreamWriter writer=new StreamWriter(_Engine.DataDirectory+relativeFilename,false,System.Text.Encoding.Default);
							writer.Write(reader.ReadToEnd());
							writer.Close();
						}
					}
				}          
			}

			// Disabled until CreateScriptItems finds at least one file for the connected database
			// type.
			this.MenuItemScripts.Enabled=false;
		}

		/// <summary>
		/// Without a connection the Oracle folder is used. The menu is rebuilt only when the type
		/// differs from the last one built, so reconnecting to the same type keeps the existing
		/// items and scripts added on disk in the meantime do not appear.
		/// </summary>
		private void LoadScriptItems()
		{
			string databaseType="Oracle";
			if (this._Engine.Connection!=null)
			{
				databaseType=this._Engine.Connection.Identifier.DatabaseType;
			}

			// Reload on changed DatabaseType
			if (databaseType!=this._LastUsedDatabaseType)
			{
				this._LastUsedDatabaseType=databaseType;
				string directory=this._Engine.DataDirectory+"Scripts\\"+databaseType+"\\";
				this.MenuItemScripts.DropDownItems.Clear();
				this.CreateScriptItems(this.MenuItemScripts,directory);
			}
		}

		/// <summary>
		/// Mirrors a folder as menu entries, recursively: first each subfolder as a submenu, then a
		/// separator if any subfolder exists, then one item per file whose Tag holds its full path.
		/// A file found at any depth enables the Scripts menu; a missing folder adds nothing.
		/// </summary>
		private void CreateScriptItems(ToolStripMenuItem menuItem, string directory)
		{
			if (Directory.Exists(directory))
			{
				bool separator=false;
					
				foreach (string subDirectory in Directory.GetDirectories(directory))
				{
					separator=true;
					// Relies on directory ending with a separator, so the remainder is just the
					// subfolder name.
					string name=subDirectory.Substring(directory.Length);
					ToolStripMenuItem subMenuItem=new ToolStripMenuItem(name);
					menuItem.DropDownItems.Add(subMenuItem);
					this.CreateScriptItems(subMenuItem,subDirectory+"\\");
				}

				if (separator)
				{
					ToolStripSeparator subMenuItem=new ToolStripSeparator();
					menuItem.DropDownItems.Add(subMenuItem);
				}

				foreach (string file in Directory.GetFiles(directory))
				{
					string name=file.Substring(directory.Length);
					ToolStripMenuItem subMenuItem=new ToolStripMenuItem(name,null,new EventHandler(this.MenuItemScriptsExecute_Click));
					subMenuItem.Tag=file;
					menuItem.DropDownItems.Add(subMenuItem);
					this.MenuItemScripts.Enabled=true;
				}
			}
		}
        /// <summary>
        /// Handlet den Click-Event der Einträge unter _Skripte_ und lädt das Skript in die Eingabe.
        /// </summary>
        /// <param name="sender">Das Aufrufende Element. Nimmt auch _ToolStripMenuItem_ an.</param>
        /// <param name="e">Die übergebenen Parameter</param>
        private void MenuItemScriptsExecute_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem=(ToolStripMenuItem)sender;
			string filepath=(string)menuItem.Tag;
			// LoadFile appends, so the script lands after the current input instead of replacing
			// it.
			this.LoadFile(filepath);
		}
        /// <summary>
        /// Methode wird bei schliessen des SqlSheet ausgeführt.
        /// </summary>
		public void Done()
		{
			// The transaction is closed and the engine shut down before layout, toggles and input
			// text are persisted; history is saved last.
			this._Engine.CloseTransaction();
			this._Engine.Done();
			this._DiskSettings.Write("SqlSheet", "SplitWidth", Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this.WidthStructureTree);
			this._DiskSettings.Write("SqlSheet", "SplitHeight", Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this.HeightInputTextBox);
			this._DiskSettings.Write("SqlSheet", "SplitHeightDetail", Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this.HeightDetailPanel);
			this._DiskSettings.Write("SqlSheet", "UseSyntaxColoring", Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this.MenuItemToolsSyntaxColoring.Checked);
			this._DiskSettings.Write("SqlSheet", "HistoryList", Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this.histroyListToolStripMenuItem.Checked);
			this._DiskSettings.Write("SqlSheet", "HeightHistortyList", Autodesk.Map.IM.Settings.Dependency.CurrentMachineUser, this.panelHistory.Height);
			this.SaveInputText();
			this._Engine.Tools.SaveHistory();
		}

        /// <summary>
        /// Overwrites SqlSheet.dat with the full input text, which LoadLastInputText reads on the
        /// next Init.
        /// </summary>
        private void SaveInputText()
		{
			string filename=this._Engine.DataDirectory+"SqlSheet.dat";

			StreamWriter writer=new StreamWriter(filename,false,System.Text.Encoding.Default);
			writer.Write(this.InputTextBox.Text);
			writer.Close();
		}


		/// <summary>
		/// The recent list of the current database type is saved before connecting, because
		/// ConnectionChangedThreadSafe reloads that list from settings for the new connection.
		/// Returns the engine's result.
		/// </summary>
		public bool Connect()
		{
			SaveRecentConnections(Connection);
			return _Engine.Connect();
		}
		public void Connect(Data.Provider.Connection connection, Data.Provider.Connection sysConnection)
		{
			SaveRecentConnections(Connection);
			this._Engine.Connect(connection, sysConnection);
		}

		[CanBeNull]
		public Data.Provider.Connection Connection
		{
			get
			{
				return this._Engine.Connection;
			}
		}

		public Data.Provider.Connection SysConnection
		{
			get
			{
				return this._Engine.SysConnection;
			}
		}

		/// <summary>
		/// F5 depends on focus: in the structure tree it refreshes the view keeping the topic, in
		/// the history list it runs the selected entry (doing nothing without a selection), and
		/// anywhere else it runs the whole input text.
		/// </summary>
		private void MenuItemExecute_Click(object sender, EventArgs e)
		{
			if (this.treeViewStructure.Focused)
			{
				this.RefreshStructureView(true);
			}
			else
			{
				if (this.listBoxHistory.Focused)
				{
					if(this.listBoxHistory.SelectedItems.Count>0)
					{
						string text=(string)this.listBoxHistory.SelectedItem;
						this.Execute(text);
					}
				}
				else
				{	
					this.Execute(this.textBoxInput.Text);
				}
			}
		}

		private void buttonExecute_Click(object sender, EventArgs e)
		{	
			this.Execute(this.textBoxInput.Text);
		}	

		public void Execute()
		{
			this.Execute(this.textBoxInput.Text);
		}
		public void Execute(string sql)
		{
			this.Execute(sql, false);
		}
		/// <summary>
		/// Moves focus to the input box and gives the output box the control's background color
		/// while the statement runs; ExecuteFinsihed sets it back to white. The wait flag goes to
		/// the engine unchanged.
		/// </summary>
		internal void Execute(string sql, bool wait)
		{
			this.textBoxInput.Focus();
			this.textBoxOutput.BackColor=this.BackColor;
			this._Engine.Execute(sql,wait);
		}

		/// <summary>
		/// Engine events may arrive on another thread; InvokeRequired sends the work through Invoke
		/// to the UI thread, and Invoke waits for it to finish.
		/// </summary>
		private void _Engine_ConnectionChanged(object sender, EventArgs e) 
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.ConnectionChangedThreadSafe));
			}
			else
			{
				this.ConnectionChangedThreadSafe();
			}
		}
		
		/// <summary>
		/// Scripts and structure are refreshed first; then the recent list is loaded for the new
		/// type and the current connection added to it, subscribers are notified, menus are
		/// enabled, and coloring patterns are rebuilt from the new table list. The log line
		/// dereferences Connection, so this expects a connection to be set.
		/// </summary>
		private void ConnectionChangedThreadSafe()
		{
			this.LoadScriptItems();
			this.RefreshStructureView(false);

			if (this.listTopic.Items.Count>1)
			{
				// Selects the second topic rather than the first when at least two topics exist.
				this.listTopic.SelectedIndex=1;
			}
			
			this.LoadRecentConnections(this.Connection);
			this._Engine.LogWriteLine("Connect to "+this.Connection.Identifier.SafeConnectionString);
			this.AddRecentConnection();

			
			if (this.ConnectionChanged!=null)
			{
				// Subscribers receive null event args.
				this.ConnectionChanged(this,null);
			}
			this.EnableMenuItems();
			RefreshSyntaxCColoringPatterns();
		}

		/// <summary>
		/// Builds one alternation of every reported table name with legal characters, always ending
		/// with TB_INFO, followed by required whitespace, and colors matches dark cyan without
		/// regard to case. Example: tables A and B give (A|B|TB_INFO)\s+.
		/// </summary>
		private void RefreshSyntaxCColoringPatterns()
		{
			this.InputTextBox.ClearPatterns();
			this.InputTextBox.AddPattern(SyntaxColoringPatternType.Sql);

			StringBuilder pattern=new StringBuilder();
			pattern.Append("(");

			List<TextNameItem> tableItems=Engine.DbSpecific.GetTablesAll(false);
			foreach (TextNameItem tableItem in tableItems)
			{
				string tableName=tableItem.Name;
				if (IsLegal(tableName))
				{
					pattern.Append(tableName);
					pattern.Append("|");
				}
			}
			
			pattern.Append("TB_INFO)\\s+");

			this.InputTextBox.AddPattern(pattern.ToString(),RegexOptions.IgnoreCase,Color.DarkCyan);


			this.InputTextBox.RefreshSyntaxColoring();
		}

		/// <summary>
		/// Accepts only ASCII letters, digits and underscore, so a name cannot inject regex syntax
		/// into the pattern: MY$TAB fails at the dollar sign, while an empty name passes because
		/// the loop never runs.
		/// </summary>
		private bool IsLegal(string value)
		{
			string legalCharacters="0123456789abcdefghijklmnopqrstuvwxyz_";
			legalCharacters+=legalCharacters.ToUpper();

			string check=value;
			for (int i=0;i<check.Length;i++)
			{
				if (!legalCharacters.Contains(check[i].ToString()))
				{
					return false;
				}
			}

			return true;
		}
		private void _Engine_ExecuteFinished(object sender, EventArgs e) 
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.ExecuteFinsihed));
			}
			else
			{
				this.ExecuteFinsihed();
			}
		}
		
		private void ExecuteFinsihed()
		{
			// Resets the output background that Execute changed.
			this.textBoxOutput.BackColor=Color.White;
		} 
		
		private void Cancel()
		{
			this._Engine.Cancel();
		}


		private void RefreshStructureView(bool keepTopic)
		{	
			this._StructureView.Refresh(keepTopic);
		}
		/// <summary>
		/// The statement is stored before the hop because UpdateHistoryList reads it from
		/// _HistoryValue.
		/// </summary>
		private void _Engine_ReceivedHistoryItem(object sender,SimpleStringEventArgs e)
		{
			this._HistoryValue = e.Data.ToString();
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(UpdateHistoryList));
			}
			else
			{
				this.UpdateHistoryList();
			}
		}
		/// <summary>
		/// Inserts the newest statement at the top, but skips it when it equals the selected entry,
		/// so re-running a selected item adds no duplicate. The list is capped at 200: inserting a
		/// 201st item removes the entry at index 200, the oldest.
		/// </summary>
		private void UpdateHistoryList()
		{
			if (this.listBoxHistory.SelectedItems.Count>0)
			{
				string text=(string)this.listBoxHistory.SelectedItem;
				if (text!=this._HistoryValue)
				{
					this.listBoxHistory.Items.Insert(0,this._HistoryValue);
				}
			}
			else
			{
				this.listBoxHistory.Items.Insert(0,this._HistoryValue);
			}

			if(this.listBoxHistory.Items.Count>200)
			{
				this.listBoxHistory.Items.RemoveAt(200);
			}
		}
        /// <summary>
        /// Output arrives in chunks; each is stored and then appended on the UI thread.
        /// </summary>
        private void _Engine_ReceivedOutput(object sender, ReceivedOutputEventArgs e) 
		{
			this._DisplayValue = e.Data.ToString();
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.UpdateOutputThreadSafe));
			}
			else
			{
				this.UpdateOutputThreadSafe();
			}
		}
		
		/// <summary>
		/// Once the box holds more than 20,000,000 characters it is cleared entirely before the
		/// next chunk, instead of trimming old lines.
		/// </summary>
		private void UpdateOutputThreadSafe()
		{
			if (this.textBoxOutput.TextLength>20000000)
			{
				this.textBoxOutput.Clear();
			}
			this.textBoxOutput.AppendText(this._DisplayValue);
		}

		

		internal SqlEngine Engine
		{
			get { return this._Engine; }
		}

		private void _Engine_AppendInput(object sender, SimpleStringEventArgs e) 
		{
			this._SimpeStringEventArgs = e;
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.AppendInputThreadSafe));
			}
			else
			{
				this.AppendInputThreadSafe();
			}
		}

		/// <summary>
		/// Reuses the engine's append path, so it may be called from any thread.
		/// AppendInputThreadSafe adds its own newline, so each call leaves the value followed by an
		/// empty line.
		/// </summary>
		public void WriteLineInput(string value)
		{
			SimpleStringEventArgs e = new SimpleStringEventArgs(value + Environment.NewLine);
			this._Engine_AppendInput(null, e);
		}

		private void AppendInputThreadSafe()
		{
			this.textBoxInput.AppendText(this._SimpeStringEventArgs.Data+Environment.NewLine);
			this.textBoxInput.ScrollToCaret();
		}

		private void _Engine_UpdateStatusBar(object sender, UpdateStatusBarEventArgs e) 
		{
			this._UpdateStatusBarEventArgs = e;
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.UpdateStatusBarThreadSafe));
			}
			else
			{
				this.UpdateStatusBarThreadSafe();
			}
		}
		/// <summary>
		/// Minimum and Maximum are set before Value, so the new value is checked against the new
		/// range.
		/// </summary>
		private void UpdateStatusBarThreadSafe()
		{
			this.StatusText=this._UpdateStatusBarEventArgs.StatusText;
			this.MainProgressBar.Minimum=this._UpdateStatusBarEventArgs.Min;
			this.MainProgressBar.Maximum=this._UpdateStatusBarEventArgs.Max;
			this.MainProgressBar.Value=this._UpdateStatusBarEventArgs.CurrentValue;
		}
		private void _Engine_ClearOutput(object sender, EventArgs e) 
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.ClearOutputThreadSafe));
			}
			else
			{
				this.ClearOutputThreadSafe();
			}
		}
		private void ClearOutputThreadSafe()
		{
			this.textBoxOutput.Clear();
		}

		private void _Engine_AddListItem(object sender, SimpleStringEventArgs e) 
		{
			this._SimpeStringEventArgs = e;
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.AddListItemThreadSafe));
			}
			else
			{
				this.AddListItemThreadSafe();
			}
		}
		private void AddListItemThreadSafe()
		{
			this.columnInfoControl1.listValues.Items.Add(this._SimpeStringEventArgs.Data);
		}
		private void _Engine_AddParameter(object sender, KeyValueEventArgs e) 
		{
			this._KeyValueEventArgs = e;
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.AddParameterThreadSafe));
			}
			else
			{
				this.AddParameterThreadSafe();
			}
		}
		private void AddParameterThreadSafe()
		{
			// The key and value go into the engine's own Parameters collection, on the UI thread.
			this.Parameters.Add(this._KeyValueEventArgs.Key, this._KeyValueEventArgs.Value);
		}

		private void _Engine_ShowGrid(object sender, SimpleStringEventArgs e) 
		{
			this._SimpeStringEventArgs = e;
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.ShowGridThreadSafe));
			}
			else
			{
				this.ShowGridThreadSafe();
			}
		}
		/// <summary>
		/// Opens a non-modal grid window and initializes it after Show with this control and the
		/// string sent by the engine.
		/// </summary>
		private void ShowGridThreadSafe()
		{
			GridForm gridForm=new GridForm();
			gridForm.Show();
			gridForm.Init(this, this._SimpeStringEventArgs.Data);
		}

		/// <summary>
		/// Runs without Invoke. Commit and Rollback are enabled only when the database helper is
		/// not in auto-commit mode, and F4 is bound to Clear only while the EnableF4 option is on.
		/// </summary>
		private void _Engine_OptionsChanged(object sender, EventArgs e) 
		{	
			this.MenuItemExecuteCommit.Enabled=!this.Engine.DbSpecific.AutoCommit;
			this.MenuItemExecuteRollback.Enabled=!this.Engine.DbSpecific.AutoCommit;
			if (this.Options.EnableF4)
			{
				this.MenuItemEditClear.ShortcutKeys = (((System.Windows.Forms.Keys.F4)));
			}
			else
			{
				this.MenuItemEditClear.ShortcutKeys = (((System.Windows.Forms.Keys.None)));
			}
		}

		private void _Engine_MarkError(object sender, MarkErrorEventArgs e) 
		{
			this._MarkErrorArgs = e;
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.MarkErrorThreadSafe));
			}
			else
			{
				this.MarkErrorThreadSafe();
			}
		}
		/// <summary>
		/// Highlights the failing token in the input box. The SQL is cut at the error position and
		/// passed through the engine's StringSplit once per delimiter character, and the remaining
		/// text gives the length to mark. The statement is then looked up in the input; any
		/// exception leaves the selection as it was.
		/// </summary>
		private void MarkErrorThreadSafe()
		{
			try
			{
				string searchText=this._MarkErrorArgs.Sql;
				string dummy="";
				string search=" +-=(),><!/;";

				searchText=searchText.Substring(this._MarkErrorArgs.Position);
				foreach (char c in search)
				{
					this._Engine.StringSplit(ref searchText,ref dummy,c.ToString());
				}

				int errorStart=this.InputTextBox.Find(this._MarkErrorArgs.Sql, 0, RichTextBoxFinds.None);

				// Find has just selected the statement at offset 0, so SelectionStart is 0 and
				// adding Position points at the error.
				if (errorStart==0)
				{
					this.InputTextBox.SelectionStart = this.InputTextBox.SelectionStart+this._MarkErrorArgs.Position;
					this.InputTextBox.SelectionLength = searchText.Length;
				}
				else
				{
					// When the statement is not at the very start, the token is searched from the
					// statement's offset plus the position minus one, and Find selects the match.
					this.InputTextBox.Find(searchText,errorStart+this._MarkErrorArgs.Position-1, RichTextBoxFinds.None);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes straight to the box, unlike the engine output path, so it has to be called on the
		/// UI thread.
		/// </summary>
		public void WriteLineOutput(string value)
		{
			this.textBoxOutput.AppendText(value+Environment.NewLine);
			this.textBoxOutput.ScrollToCaret();
		}

		public SyntaxColoringTextBox InputTextBox
		{
			get
			{
				return this.textBoxInput;
			}
		}

		public RichTextBox OutputTextBox
		{
			get
			{
				return this.textBoxOutput;
			}
		}

		private void MenuItemCancel_Click(object sender, EventArgs e)
		{
			this.Cancel();
		}

		/// <summary>
		/// Escape cancels the running statement; Ctrl+Enter runs the whole input and is marked
		/// handled.
		/// </summary>
		private void textBoxInput_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Escape)
			{
				this.Cancel();
			}
			if (e.KeyCode == Keys.Enter && e.Control)
			{
				e.Handled = true;
				this.Execute(this.textBoxInput.Text);
			}
		}

		private void textBoxOutput_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Escape)
			{
				this.Cancel();
			}
		}

		/// <summary>
		/// Edit commands act on the output box only while it has focus, and otherwise on the input
		/// box.
		/// </summary>
		private RichTextBox ActiveTextBox
		{
			get
			{
				if (this.textBoxOutput.Focused)
				{
					return this.textBoxOutput;
				}
				else
				{
					return this.textBoxInput;
				}
			}
		}

		private void undoToolStripMenuItem_Click(object sender, EventArgs e)
		{	
			this.ActiveTextBox.Undo();
		}

		private void cutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.ActiveTextBox.Cut();
		}

		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.ActiveTextBox.Copy();
		}

		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.ActiveTextBox.Paste();
			this.ResetTextBoxFont();
		}

		/// <summary>
		/// Applies the box's base font to the entire text, restores the earlier selection, and then
		/// recolors, so pasted rich text loses its own formatting. The recolor always targets the
		/// input box, even when the output box is active.
		/// </summary>
		private void ResetTextBoxFont()
		{
			int selectionStart=this.ActiveTextBox.SelectionStart;
			int selectionLength=this.ActiveTextBox.SelectionLength;
			this.ActiveTextBox.SelectAll();
			this.ActiveTextBox.SelectionFont=this.ActiveTextBox.Font;
			this.ActiveTextBox.SelectionStart=selectionStart;
			this.ActiveTextBox.SelectionLength=selectionLength;
			this.InputTextBox.RefreshSyntaxColoring();
		}

		/// <summary>
		/// Delete is done as Cut, so the removed text also lands on the clipboard.
		/// </summary>
		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.ActiveTextBox.Cut();
		}

		/// <summary>
		/// Always searches from the start of the active box; when nothing is found, a message is
		/// shown and the selection is left as it was.
		/// </summary>
		private void findToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FindForm findForm=new FindForm();
			if (findForm.ShowDialog()==DialogResult.OK)
			{
				this._FindText=findForm.textBoxWhat.Text;
				int findPosition=this.ActiveTextBox.Find(this._FindText, 0, RichTextBoxFinds.None);
				if (findPosition==-1)
				{
					MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.CanNotFind, this._FindText),Properties.Resources.Information);
				}
				else
				{
					this.ActiveTextBox.SelectionStart=findPosition;
					this.ActiveTextBox.SelectionLength=this._FindText.Length;
				}
			}
		}

		private void MenuItemEditReplace_Click(object sender, EventArgs e)
		{
			// Non-modal; the form gets the box that is active when it opens.
			ReplaceForm replaceForm=new ReplaceForm(this.ActiveTextBox);
			replaceForm.Show();
		}

		/// <summary>
		/// Starts one character after the current selection start so the current match is skipped,
		/// clamped to the text. Example: in a 10-character box with the selection at 9, position 10
		/// is clamped to 9; in an empty box -1 becomes 0.
		/// </summary>
		private void findNextToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int findPosition=this.ActiveTextBox.SelectionStart + 1;
			if (findPosition>this.ActiveTextBox.TextLength-1)
			{
				findPosition=this.ActiveTextBox.TextLength-1;
			}
			if (findPosition<0)
			{
				findPosition=0;
			}
			
			findPosition=this.ActiveTextBox.Find(this._FindText,findPosition, RichTextBoxFinds.None);

			if (findPosition==-1)
			{
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.CanNotFind, this._FindText),Properties.Resources.Information);
			}
			else
			{
				this.ActiveTextBox.SelectionStart=findPosition;
				this.ActiveTextBox.SelectionLength=this._FindText.Length;
			}
		}

		private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.ActiveTextBox.SelectAll();
		}

		private void clearToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.ActiveTextBox.Clear();
		}

		private void textBoxInput_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.ContextMenuStripEdit.Show(this.textBoxInput,e.Location);
			}
		}

		private void textBoxOutput_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.ContextMenuStripEdit.Show(this.textBoxOutput,e.Location);
			}
		}

		/// <summary>
		/// Sent as plain SQL text through the same Execute path as typed input.
		/// </summary>
		private void commitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Execute("COMMIT");
		}

		private void rollbackToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Execute("ROLLBACK");
		}

		public Options Options
		{
			get
			{
				return this._Engine.Options;
			}
		}

		internal Autodesk.Map.IM.SqlSheet.LoginUsers LoginUsers
		{
			get
			{
				return this._Engine.LoginUsers;
			}
		}

		private void MenuItemFileConnect_Click(object sender, EventArgs e)
		{
			this.Connect();
		}

		private void MenuItemFileRecentConnections_Click(object sender, EventArgs e)
		{

		}

		private void MenuItemFileOpen_Click(object sender, EventArgs e)
		{
			this.FileOpen();
		}

		/// <summary>
		/// With no file name yet, Save behaves as Save As.
		/// </summary>
		private void MenuItemFileSave_Click(object sender, EventArgs e)
		{
			if (this._InputFileName=="")
			{
				this.FileSaveAs();
			}
			else
			{
				this.FileSave();
			}
		}

		private void MenuItemFileSaveAs_Click(object sender, EventArgs e)
		{
			this.FileSaveAs();
		}

		private void MenuItemFileSaveOutputAs_Click(object sender, EventArgs e)
		{
			this.FileSaveOutputAs();
		}

		/// <summary>
		/// The structure view is refreshed, keeping the topic, whatever the dialog returned.
		/// </summary>
		private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this._Engine.Tools.ShowOptionDialog();
			this._StructureView.Refresh(true);
		}

		private void dumpImportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Execute("IMPORTDUMP");
		}

		/// <summary>
		/// The cast requires an open connection whose identifier is a ConnectionIdentifier.Oracle.
		/// </summary>
		private void dumpExportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Data.Provider.ConnectionIdentifier.Oracle identifier=(Data.Provider.ConnectionIdentifier.Oracle)this.Connection.Identifier;
			this._Engine.DbSpecific.ExecuteExportDump(identifier.UserName,"",false);
		}

		private void createUserToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this._Engine.DbSpecific.ExecuteCreateUser();
		}

		private void MenuItemToolsCreateTablespace_Click(object sender, EventArgs e)
		{
			this._Engine.DbSpecific.ExecuteCreateTablespace();
		}

		private void MenuItemExecuteHistory_Click(object sender, EventArgs e)
		{
			this._Engine.Tools.ShowHistoryDialog();
		}

		private void MenuItemExecutePreviousCommand_Click(object sender, EventArgs e)
		{	
			this.SetInputCommand(this._Engine.Tools.GetPreviousCommand());
		}

		private void MenuItemExecuteNextCommand_Click(object sender, EventArgs e)
		{
			this.SetInputCommand(this._Engine.Tools.GetNextCommand());
		}

		/// <summary>
		/// Replaces the selection with the command and selects it again, so another Ctrl+P or
		/// Ctrl+N replaces it instead of accumulating. Example: inserting a 12-character command at
		/// s leaves the caret at s+12, so the start is moved back to s.
		/// </summary>
		private void SetInputCommand(string value)
		{
			this.InputTextBox.SelectedText=value;
			this.InputTextBox.SelectionStart=this.InputTextBox.SelectionStart-value.Length;
			this.InputTextBox.SelectionLength=value.Length;
		}

		private void MenuItemExecuteSpoolOn_Click(object sender, EventArgs e)
		{
			this.Execute("SPOOL ON");
		}

		private void MenuItemExecuteSpoolOff_Click(object sender, EventArgs e)
		{
			this.Execute("SPOOL OFF");
		}

		private void MenuItemExecuteSpoolClear_Click(object sender, EventArgs e)
		{
			this.Execute("SPOOL CLEAR");
		}

		private void MenuItemToolsSpoolFile_Click(object sender, EventArgs e)
		{
			this.Execute("SPOOL SHOW");
		}

		private void MenuItemToolsLogFile_Click(object sender, EventArgs e)
		{
			this.Engine.Tools.ShowFile(this.Engine.DataDirectory+"SqlSheet.log");
		}

		private void ToolStripButtonConnect_Click(object sender, EventArgs e)
		{
			this.Connect();
		}

		private void ToolStripButtonExecute_Click(object sender, EventArgs e)
		{
			this.Execute();
		}

		private void SetMenuButtonImages()
		{
			this.ToolStripButtonConnect.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Connect;
			this.ToolStripButtonExecute.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Execute;

			this.MenuItemExecuteExecute.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Execute;
			this.MenuItemFileConnect.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ConnectFeatures;
			this.MenuItemFileOpen.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Open;
			this.MenuItemFileSave.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Save;
			this.MenuItemFileSaveAs.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.SaveAs;
			this.MenuItemEditCopy.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Copy;
			this.MenuItemEditCut.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Cut;
			this.MenuItemEditPaste.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Paste;
			this.MenuItemEditDelete.Image=Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Delete;
		}

		/// <summary>
		/// Only an existing chosen file replaces the input text, but the chosen name becomes the
		/// Save target even when the file is missing.
		/// </summary>
		private void FileOpen()
		{
			OpenFileDialog openFileDialog=new OpenFileDialog();
			openFileDialog.Filter="*.sql|*.sql|*.txt|*.txt";
			if (this._LastFileName.Length>0 && File.Exists(this._LastFileName))
			{
				openFileDialog.FileName=this._LastFileName;
			}

			if (openFileDialog.ShowDialog()==DialogResult.OK)
			{
				this._InputFileName=openFileDialog.FileName;
				if (File.Exists(this._InputFileName))
				{
					this._LastFileName=openFileDialog.FileName;
					this.InputTextBox.Clear();
					this.LoadFile(this._InputFileName);
				}
			}
		}

		/// <summary>
		/// Appends instead of replacing: FileOpen clears the box first, script items do not. Read
		/// errors show a message box, and the text is left as it was.
		/// </summary>
		private void LoadFile(string filename)
		{
			if (File.Exists(filename))
			{
				try
				{
					StreamReader reader=new StreamReader(filename,System.Text.Encoding.Default);
					this.InputTextBox.AppendText(reader.ReadToEnd());
					reader.Close();
					this.InputTextBox.SelectionStart=0;
					this.InputTextBox.SelectionLength=0;
					this.InputTextBox.ScrollToCaret();
				}
				catch (System.Exception exeption)
				{
					MessageBox.Show(exeption.Message,Properties.Resources.DialogTitleError);
				}
			}
		}

		/// <summary>
		/// Overwrites _InputFileName using Encoding.Default; errors are shown in a message box, not
		/// thrown.
		/// </summary>
		private void FileSave()
		{
			try
			{
				StreamWriter writer=new StreamWriter(this._InputFileName,false,System.Text.Encoding.Default);
				writer.Write(this.InputTextBox.Text);
				writer.Close();
			}
			catch (System.Exception exception)
			{
				MessageBox.Show(exception.Message,Properties.Resources.DialogTitleError);
			}
		}

		/// <summary>
		/// The filter lists all files under a sql label, and DefaultExt adds .sql only when no
		/// extension is typed.
		/// </summary>
		private void FileSaveAs()
		{
			SaveFileDialog saveFileDialog=new SaveFileDialog();
			saveFileDialog.Filter="sql (*.sql)|*.*";
			saveFileDialog.DefaultExt="sql";
			if (saveFileDialog.ShowDialog()==DialogResult.OK)
			{
				this._InputFileName=saveFileDialog.FileName;
				this.FileSave();
			}
		}

		/// <summary>
		/// Same dialog as Save As, but it writes the output box and leaves _InputFileName
		/// unchanged.
		/// </summary>
		private void FileSaveOutputAs()
		{
			SaveFileDialog saveFileDialog=new SaveFileDialog();
			saveFileDialog.Filter="sql (*.sql)|*.*";
			saveFileDialog.DefaultExt="sql";
			if (saveFileDialog.ShowDialog()==DialogResult.OK)
			{
				try
				{
					StreamWriter writer=new StreamWriter(saveFileDialog.FileName,false,System.Text.Encoding.Default);
					writer.Write(this.OutputTextBox.Text);
					writer.Close();
				}
				catch (System.Exception exception)
				{
					MessageBox.Show(exception.Message,Properties.Resources.DialogTitleError);
				}
			}
		}

		private void textBoxOutput_TextChanged(object sender, EventArgs e)
		{

		}

		private void MenuItemToolsSqlSpy_Click(object sender, EventArgs e)
		{
			this._Engine.DbSpecific.ShowSqlSpy(this._Engine);
		}

		private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
		{

		}

		private void listDetails_DoubleClick(object sender, EventArgs e)
		{

		}

		private void MenuItemToolsOptimize_Click(object sender, EventArgs e)
		{
			this.Execute("GATHERTABLESTATS");
		}

		private void MenuItemToolsSqlErrorSpy_Click(object sender, EventArgs e)
		{
			SqlErrorSpyForm sqlErrorSpyForm=new SqlErrorSpyForm(this._Engine);
			sqlErrorSpyForm.Show();
		}

		/// <summary>
		/// Reached with F12 in the input box. It opens a second connection with the current
		/// identifier and fills an SqlAssistent with fixed parameters, a fixed statement and a
		/// generated 20-row table (FID 1 to 20, COMMENT Comment_1 to Comment_20). It shows the
		/// assistant modally and, on OK, displays the resulting statement and where part; without a
		/// connection it does nothing.
		/// </summary>
		private void ShowAssistent ()
		{
			if (this.Connection==null)
			{
				return;
			}
			Data.Provider.Connection assistentConnection = new Data.Provider.Connection(this.Connection.Identifier,false);
			assistentConnection.Open();
			SqlAssistent sqlAssistent=new SqlAssistent(assistentConnection);

			sqlAssistent.AllowInputBoxParameters=true;
			sqlAssistent.AllowUndefinedParameters=true;
			sqlAssistent.DefaultTable="TB_INFO";
			sqlAssistent.Parameters.Add("$id","33");
			sqlAssistent.Parameters.Add("{Fid}","117");
			sqlAssistent.Parameters.Add("{Gid}","Blub");
			sqlAssistent.SqlStatement="select * from AV_AD_ANSCHLUSSBE where fid={Fid}";

			DataTable table=new DataTable("MY_DATATABLE");
			DataColumn column=table.Columns.Add("FID", Type.GetType("System.Int64"));
			column=table.Columns.Add("COMMENT", Type.GetType("System.String"));

			for (int loop=1;loop<=20;loop++)
			{
				DataRow row=table.NewRow();
				row["FID"]=loop;
				row["COMMENT"]="Comment_"+loop;
				table.Rows.Add(row);
			}

			sqlAssistent.AddDatasource(table);
			if (sqlAssistent.ShowDialog()==DialogResult.OK)
			{
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ShowSql, sqlAssistent.SqlStatement));
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ShowSqlWherePart, sqlAssistent.WhereStatement));
			}
			sqlAssistent.Dispose();
			assistentConnection.Close();
		}

		/// <summary>
		/// The trailing separator is needed because Init and the file helpers append file names
		/// directly.
		/// </summary>
		private string DataDirectory
		{
			get
			{
				return System.IO.Path.Combine(Config.InstallationInfo.DataDirectory, "SqlSheet\\");
			}
		}

		/// <summary>
		/// Runs the statement around the caret: the text is cut at the first semicolon at or after
		/// the caret (or at the end), and everything up to the last semicolon before that is
		/// dropped. Example: in A;B;C with the caret in B, the cut gives A;B and the loop leaves B;
		/// the semicolon itself is not sent.
		/// </summary>
		private void MenuItemExecuteExecuteCurrent_Click(object sender, EventArgs e)
		{

			string currentSql="";

			int currentPos=this.textBoxInput.Text.IndexOf(";",this.textBoxInput.SelectionStart,StringComparison.Ordinal);

			if (currentPos==-1)
			{
				currentPos=this.textBoxInput.Text.Length;
			}

			currentSql=this.textBoxInput.Text.Substring(0,currentPos);

			while (true)
			{
				int lastPos=currentSql.IndexOf(";",StringComparison.Ordinal);
				if (lastPos==-1)
				{
					break;
				}
				currentSql=currentSql.Substring(lastPos+1);
			}
			this.Execute(currentSql);
		}

		private void textBoxInput_TextChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Click only toggles Checked, and CheckedChanged applies it to the input box, so clicks
		/// and Init's assignment share one path.
		/// </summary>
		private void MenuItemToolsSyntaxColoring_Click(object sender, EventArgs e)
		{
			this.MenuItemToolsSyntaxColoring.Checked=!this.MenuItemToolsSyntaxColoring.Checked;
		}

		private void MenuItemToolsSyntaxColoring_CheckedChanged(object sender, EventArgs e)
		{
			this.InputTextBox.SyntaxColoring = this.MenuItemToolsSyntaxColoring.Checked;
		}

		/// <summary>
		/// Insert on key-up resets formatting, which covers keyboard pastes that bypass the Paste
		/// menu item; F12 opens the assistant.
		/// </summary>
		private void textBoxInput_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Insert)
			{
				this.ResetTextBoxFont();
			}
			//F12

			if (e.KeyCode==(Keys.F12))
			{
				this.ShowAssistent();
			}
		}
		public void AddDatasource(DataTable table)
		{
		}

		private void MenuItemExecuteExecuteSqlPlus_Click(object sender, EventArgs e)
		{
			string inFile=this.Engine.DataDirectory+"SqlPlusIn.sql";
			string outFile=this.Engine.DataDirectory+"SqlPlusOut.sql";

			try
			{
				StreamWriter writer=new StreamWriter(inFile,false,System.Text.Encoding.Default);
				writer.WriteLine("SPOOL '"+outFile+"'");
				writer.WriteLine("SET PAGES 9999");
				writer.WriteLine("SET LIN 9999");
				writer.WriteLine(this.textBoxInput.Text);
				writer.WriteLine("/");
				writer.WriteLine("SPOOL OFF");
				writer.WriteLine("EXIT");
				writer.Close();

				System.Diagnostics.Process process=new System.Diagnostics.Process();
				process.StartInfo.FileName="SQLPLUS";
				process.StartInfo.Arguments="\""+this.Connection.Identifier.FullConnectionString+"\" @\""+inFile+"\"";
				process.StartInfo.WindowStyle=System.Diagnostics.ProcessWindowStyle.Normal;
				process.Start();
				process.WaitForExit();
				process.Close();

				StreamReader reader=new StreamReader(outFile,System.Text.Encoding.Default);
				this.textBoxOutput.AppendText("\r\n");
				this.textBoxOutput.AppendText(">SQL*PLUS\r\n");
				this.textBoxOutput.AppendText(reader.ReadToEnd()+"\r\n");
				reader.Close();
			}
			catch (System.Exception exception)
			{
				this.textBoxOutput.AppendText(exception.Message);
			}
		}

		/// <summary>
		/// Same toggle pattern as syntax coloring: CheckedChanged shows or hides the history panel
		/// and its splitter.
		/// </summary>
		private void histroyListToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.histroyListToolStripMenuItem.Checked=!this.histroyListToolStripMenuItem.Checked;
		}

		private void histroyListToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			this.panelHistory.Visible = this.histroyListToolStripMenuItem.Checked;
			this.splitterHistory.Visible = this.histroyListToolStripMenuItem.Checked;
		}

		private void executeSQLToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.listBoxHistory.SelectedItems.Count>0)
			{
				string text=(string)this.listBoxHistory.SelectedItem;
				this.Execute(text);
			}
		}

		private void copyToInputboxToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.listBoxHistory.SelectedItems.Count>0)
			{
				string text=(string)this.listBoxHistory.SelectedItem;
				this.textBoxInput.AppendText(text+Environment.NewLine);
				this.textBoxInput.ScrollToCaret();
			}
		}

		private void clearListToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.listBoxHistory.Items.Clear();
		}

		/// <summary>
		/// Right-click selects the entry under the pointer, so the history context menu acts on
		/// that entry; clicks on empty space keep the old selection.
		/// </summary>
		private void listBoxHistory_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				int clickIndex = this.listBoxHistory.IndexFromPoint(e.X, e.Y);
				if (clickIndex != -1)
				{
					this.listBoxHistory.SelectedIndex = clickIndex;
				}
			}
		}

		/// <summary>
		/// Double-click appends the selected statement to the input without running it.
		/// </summary>
		private void listBoxHistory_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if(this.listBoxHistory.SelectedItems.Count>0)
			{
				string text=(string)this.listBoxHistory.SelectedItem;
				this.textBoxInput.AppendText(text+Environment.NewLine);
				this.textBoxInput.ScrollToCaret();
			}
		}

		/// <summary>
		/// Acts only when the system connection's identifier is a ConnectionIdentifier.Oracle; the
		/// connect text is built from its user name and run like typed SQL.
		/// </summary>
		private void MenuItemFileConnectAsSystem_Click(object sender, EventArgs e)
		{
			if (this.SysConnection.Identifier is Data.Provider.ConnectionIdentifier.Oracle)
			{
				Data.Provider.ConnectionIdentifier.Oracle identifier=(Data.Provider.ConnectionIdentifier.Oracle)this.SysConnection.Identifier;
				this.Execute("CONNECT "+this._Engine.DbSpecific.CreateConnectText(identifier.UserName));
			}
		}

		/// <summary>
		/// The designer container owns both context menu strips, so they are disposed with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menus, tool strip, status strip and nested panels, with shortcuts F5 execute,
		/// Ctrl+F5 current statement, F7 SQLPLUS, F9 commit, F6 history, Ctrl+P and Ctrl+N, Ctrl+F,
		/// F3 and F4. Image sizes come from GetPreferredImageScalingSize, and the input box colors
		/// at most 3000 as its SyntaxColorLimit.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlSheetControl));
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.MenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileConnect = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileConnectAsSystem = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileOpenSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemFileOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileSave = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileSaveOutputAsSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemFileSaveOutputAs = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileRecentConnectionSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemFileRecentConnection1 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileRecentConnection2 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileRecentConnection3 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileRecentConnection4 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemFileRecentConnection5 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecute = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteExecute = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteExecuteCurrent = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteExecuteSqlPlus = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteCommit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteRollback = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteHistorySeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemExecuteHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecutePreviousCommand = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteNextCommand = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteSpoolOnSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemExecuteSpoolOn = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteSpoolOff = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteSpoolClear = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemExecuteCancelSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemExecuteCancel = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemScripts = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemTools = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsCreateUser = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsGatherTableStatistics = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsDumpImportSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemToolsDumpImport = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsDumpExport = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsSpoolFileSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemToolsSpoolFile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsLogFile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsSqlSpySeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemToolsSqlSpy = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsSqlErrorSpy = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsOptionsSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemToolsSyntaxColoring = new System.Windows.Forms.ToolStripMenuItem();
			this.histroyListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemToolsOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemEditUndo = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemEditCutSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemEditCut = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemEditCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemEditPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemEditDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemEditFindSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemEditFind = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemEditFindNext = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemSelectAllSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemEditClear = new System.Windows.Forms.ToolStripMenuItem();
			this.ContextMenuStripEdit = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MenuItemEditReplace = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.ToolStripButtonConnect = new System.Windows.Forms.ToolStripButton();
			this.ToolStripButtonExecute = new System.Windows.Forms.ToolStripButton();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.MainProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.MainStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.textBoxOutput = new System.Windows.Forms.RichTextBox();
			this.treeViewStructure = new System.Windows.Forms.TreeView();
			this.listTopic = new System.Windows.Forms.ComboBox();
			this.panelInner = new System.Windows.Forms.Panel();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.splitterHistory = new System.Windows.Forms.Splitter();
			this.detailInfoControl1 = new DetailInfoControl();
			this.splitterHorizontal = new System.Windows.Forms.Splitter();
			this.textBoxInput = new SyntaxColoringTextBox();
			this.panelHistory = new System.Windows.Forms.Panel();
			this.listBoxHistory = new System.Windows.Forms.ListBox();
			this.contextMenuStripHistory = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.executeSQLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToInputboxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.splitterVertical = new System.Windows.Forms.Splitter();
			this.panelRight = new System.Windows.Forms.Panel();
			this.splitterTree = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.placeholderColumnInfo = new System.Windows.Forms.Panel();
			this.columnInfoControl1 = new ColumnInfoControl();
			this.MenuItemToolsCreateTablespace = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.ContextMenuStripEdit.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.panelInner.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.panelHistory.SuspendLayout();
			this.contextMenuStripHistory.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.placeholderColumnInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.MenuItemFile,
			this.MenuItemEdit,
			this.MenuItemExecute,
			this.MenuItemScripts,
			this.MenuItemTools});
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.ImageScalingSize = GetPreferredImageScalingSize();
			// 
			// MenuItemFile
			// 
			this.MenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.MenuItemFileConnect,
			this.MenuItemFileConnectAsSystem,
			this.MenuItemFileOpenSeparator,
			this.MenuItemFileOpen,
			this.MenuItemFileSave,
			this.MenuItemFileSaveAs,
			this.MenuItemFileSaveOutputAsSeparator,
			this.MenuItemFileSaveOutputAs,
			this.MenuItemFileRecentConnectionSeparator,
			this.MenuItemFileRecentConnection1,
			this.MenuItemFileRecentConnection2,
			this.MenuItemFileRecentConnection3,
			this.MenuItemFileRecentConnection4,
			this.MenuItemFileRecentConnection5});
			this.MenuItemFile.Name = "MenuItemFile";
			resources.ApplyResources(this.MenuItemFile, "MenuItemFile");
			// 
			// MenuItemFileConnect
			// 
			resources.ApplyResources(this.MenuItemFileConnect, "MenuItemFileConnect");
			this.MenuItemFileConnect.Name = "MenuItemFileConnect";
			this.MenuItemFileConnect.Click += new System.EventHandler(this.MenuItemFileConnect_Click);
			// 
			// MenuItemFileConnectAsSystem
			// 
			resources.ApplyResources(this.MenuItemFileConnectAsSystem, "MenuItemFileConnectAsSystem");
			this.MenuItemFileConnectAsSystem.Name = "MenuItemFileConnectAsSystem";
			this.MenuItemFileConnectAsSystem.Click += new System.EventHandler(this.MenuItemFileConnectAsSystem_Click);
			// 
			// MenuItemFileOpenSeparator
			// 
			this.MenuItemFileOpenSeparator.Name = "MenuItemFileOpenSeparator";
			resources.ApplyResources(this.MenuItemFileOpenSeparator, "MenuItemFileOpenSeparator");
			// 
			// MenuItemFileOpen
			// 
			this.MenuItemFileOpen.Name = "MenuItemFileOpen";
			resources.ApplyResources(this.MenuItemFileOpen, "MenuItemFileOpen");
			this.MenuItemFileOpen.Click += new System.EventHandler(this.MenuItemFileOpen_Click);
			// 
			// MenuItemFileSave
			// 
			this.MenuItemFileSave.Name = "MenuItemFileSave";
			resources.ApplyResources(this.MenuItemFileSave, "MenuItemFileSave");
			this.MenuItemFileSave.Click += new System.EventHandler(this.MenuItemFileSave_Click);
			// 
			// MenuItemFileSaveAs
			// 
			this.MenuItemFileSaveAs.Name = "MenuItemFileSaveAs";
			resources.ApplyResources(this.MenuItemFileSaveAs, "MenuItemFileSaveAs");
			this.MenuItemFileSaveAs.Click += new System.EventHandler(this.MenuItemFileSaveAs_Click);
			// 
			// MenuItemFileSaveOutputAsSeparator
			// 
			this.MenuItemFileSaveOutputAsSeparator.Name = "MenuItemFileSaveOutputAsSeparator";
			resources.ApplyResources(this.MenuItemFileSaveOutputAsSeparator, "MenuItemFileSaveOutputAsSeparator");
			// 
			// MenuItemFileSaveOutputAs
			// 
			this.MenuItemFileSaveOutputAs.Name = "MenuItemFileSaveOutputAs";
			resources.ApplyResources(this.MenuItemFileSaveOutputAs, "MenuItemFileSaveOutputAs");
			this.MenuItemFileSaveOutputAs.Click += new System.EventHandler(this.MenuItemFileSaveOutputAs_Click);
			// 
			// MenuItemFileRecentConnectionSeparator
			// 
			this.MenuItemFileRecentConnectionSeparator.Name = "MenuItemFileRecentConnectionSeparator";
			resources.ApplyResources(this.MenuItemFileRecentConnectionSeparator, "MenuItemFileRecentConnectionSeparator");
			// 
			// MenuItemFileRecentConnection1
			// 
			this.MenuItemFileRecentConnection1.Name = "MenuItemFileRecentConnection1";
			resources.ApplyResources(this.MenuItemFileRecentConnection1, "MenuItemFileRecentConnection1");
			// 
			// MenuItemFileRecentConnection2
			// 
			this.MenuItemFileRecentConnection2.Name = "MenuItemFileRecentConnection2";
			resources.ApplyResources(this.MenuItemFileRecentConnection2, "MenuItemFileRecentConnection2");
			// 
			// MenuItemFileRecentConnection3
			// 
			this.MenuItemFileRecentConnection3.Name = "MenuItemFileRecentConnection3";
			resources.ApplyResources(this.MenuItemFileRecentConnection3, "MenuItemFileRecentConnection3");
			// 
			// MenuItemFileRecentConnection4
			// 
			this.MenuItemFileRecentConnection4.Name = "MenuItemFileRecentConnection4";
			resources.ApplyResources(this.MenuItemFileRecentConnection4, "MenuItemFileRecentConnection4");
			// 
			// MenuItemFileRecentConnection5
			// 
			this.MenuItemFileRecentConnection5.Name = "MenuItemFileRecentConnection5";
			resources.ApplyResources(this.MenuItemFileRecentConnection5, "MenuItemFileRecentConnection5");
			// 
			// MenuItemEdit
			// 
			this.MenuItemEdit.Name = "MenuItemEdit";
			resources.ApplyResources(this.MenuItemEdit, "MenuItemEdit");
			// 
			// MenuItemExecute
			// 
			this.MenuItemExecute.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.MenuItemExecuteExecute,
			this.MenuItemExecuteExecuteCurrent,
			this.MenuItemExecuteExecuteSqlPlus,
			this.MenuItemExecuteCommit,
			this.MenuItemExecuteRollback,
			this.MenuItemExecuteHistorySeparator,
			this.MenuItemExecuteHistory,
			this.MenuItemExecutePreviousCommand,
			this.MenuItemExecuteNextCommand,
			this.MenuItemExecuteSpoolOnSeparator,
			this.MenuItemExecuteSpoolOn,
			this.MenuItemExecuteSpoolOff,
			this.MenuItemExecuteSpoolClear,
			this.MenuItemExecuteCancelSeparator,
			this.MenuItemExecuteCancel});
			this.MenuItemExecute.Name = "MenuItemExecute";
			resources.ApplyResources(this.MenuItemExecute, "MenuItemExecute");
			// 
			// MenuItemExecuteExecute
			// 
			this.MenuItemExecuteExecute.Name = "MenuItemExecuteExecute";
			this.MenuItemExecuteExecute.ShortcutKeys = System.Windows.Forms.Keys.F5;
			resources.ApplyResources(this.MenuItemExecuteExecute, "MenuItemExecuteExecute");
			this.MenuItemExecuteExecute.Click += new System.EventHandler(this.MenuItemExecute_Click);
			// 
			// MenuItemExecuteExecuteCurrent
			// 
			this.MenuItemExecuteExecuteCurrent.Name = "MenuItemExecuteExecuteCurrent";
			this.MenuItemExecuteExecuteCurrent.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F5;
			resources.ApplyResources(this.MenuItemExecuteExecuteCurrent, "MenuItemExecuteExecuteCurrent");
			this.MenuItemExecuteExecuteCurrent.Click += new System.EventHandler(this.MenuItemExecuteExecuteCurrent_Click);
			// 
			// MenuItemExecuteExecuteSqlPlus
			// 
			this.MenuItemExecuteExecuteSqlPlus.Name = "MenuItemExecuteExecuteSqlPlus";
			this.MenuItemExecuteExecuteSqlPlus.ShortcutKeys = System.Windows.Forms.Keys.F7;
			resources.ApplyResources(this.MenuItemExecuteExecuteSqlPlus, "MenuItemExecuteExecuteSqlPlus");
			this.MenuItemExecuteExecuteSqlPlus.Click += new System.EventHandler(this.MenuItemExecuteExecuteSqlPlus_Click);
			// 
			// MenuItemExecuteCommit
			// 
			this.MenuItemExecuteCommit.Name = "MenuItemExecuteCommit";
			this.MenuItemExecuteCommit.ShortcutKeys = System.Windows.Forms.Keys.F9;
			resources.ApplyResources(this.MenuItemExecuteCommit, "MenuItemExecuteCommit");
			this.MenuItemExecuteCommit.Click += new System.EventHandler(this.commitToolStripMenuItem_Click);
			// 
			// MenuItemExecuteRollback
			// 
			this.MenuItemExecuteRollback.Name = "MenuItemExecuteRollback";
			resources.ApplyResources(this.MenuItemExecuteRollback, "MenuItemExecuteRollback");
			this.MenuItemExecuteRollback.Click += new System.EventHandler(this.rollbackToolStripMenuItem_Click);
			// 
			// MenuItemExecuteHistorySeparator
			// 
			this.MenuItemExecuteHistorySeparator.Name = "MenuItemExecuteHistorySeparator";
			resources.ApplyResources(this.MenuItemExecuteHistorySeparator, "MenuItemExecuteHistorySeparator");
			// 
			// MenuItemExecuteHistory
			// 
			this.MenuItemExecuteHistory.Name = "MenuItemExecuteHistory";
			this.MenuItemExecuteHistory.ShortcutKeys = System.Windows.Forms.Keys.F6;
			resources.ApplyResources(this.MenuItemExecuteHistory, "MenuItemExecuteHistory");
			this.MenuItemExecuteHistory.Click += new System.EventHandler(this.MenuItemExecuteHistory_Click);
			// 
			// MenuItemExecutePreviousCommand
			// 
			this.MenuItemExecutePreviousCommand.Name = "MenuItemExecutePreviousCommand";
			this.MenuItemExecutePreviousCommand.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
			resources.ApplyResources(this.MenuItemExecutePreviousCommand, "MenuItemExecutePreviousCommand");
			this.MenuItemExecutePreviousCommand.Click += new System.EventHandler(this.MenuItemExecutePreviousCommand_Click);
			// 
			// MenuItemExecuteNextCommand
			// 
			this.MenuItemExecuteNextCommand.Name = "MenuItemExecuteNextCommand";
			this.MenuItemExecuteNextCommand.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
			resources.ApplyResources(this.MenuItemExecuteNextCommand, "MenuItemExecuteNextCommand");
			this.MenuItemExecuteNextCommand.Click += new System.EventHandler(this.MenuItemExecuteNextCommand_Click);
			// 
			// MenuItemExecuteSpoolOnSeparator
			// 
			this.MenuItemExecuteSpoolOnSeparator.Name = "MenuItemExecuteSpoolOnSeparator";
			resources.ApplyResources(this.MenuItemExecuteSpoolOnSeparator, "MenuItemExecuteSpoolOnSeparator");
			// 
			// MenuItemExecuteSpoolOn
			// 
			this.MenuItemExecuteSpoolOn.Name = "MenuItemExecuteSpoolOn";
			resources.ApplyResources(this.MenuItemExecuteSpoolOn, "MenuItemExecuteSpoolOn");
			this.MenuItemExecuteSpoolOn.Click += new System.EventHandler(this.MenuItemExecuteSpoolOn_Click);
			// 
			// MenuItemExecuteSpoolOff
			// 
			this.MenuItemExecuteSpoolOff.Name = "MenuItemExecuteSpoolOff";
			resources.ApplyResources(this.MenuItemExecuteSpoolOff, "MenuItemExecuteSpoolOff");
			this.MenuItemExecuteSpoolOff.Click += new System.EventHandler(this.MenuItemExecuteSpoolOff_Click);
			// 
			// MenuItemExecuteSpoolClear
			// 
			this.MenuItemExecuteSpoolClear.Name = "MenuItemExecuteSpoolClear";
			resources.ApplyResources(this.MenuItemExecuteSpoolClear, "MenuItemExecuteSpoolClear");
			this.MenuItemExecuteSpoolClear.Click += new System.EventHandler(this.MenuItemExecuteSpoolClear_Click);
			// 
			// MenuItemExecuteCancelSeparator
			// 
			this.MenuItemExecuteCancelSeparator.Name = "MenuItemExecuteCancelSeparator";
			resources.ApplyResources(this.MenuItemExecuteCancelSeparator, "MenuItemExecuteCancelSeparator");
			// 
			// MenuItemExecuteCancel
			// 
			this.MenuItemExecuteCancel.Name = "MenuItemExecuteCancel";
			resources.ApplyResources(this.MenuItemExecuteCancel, "MenuItemExecuteCancel");
			this.MenuItemExecuteCancel.Click += new System.EventHandler(this.MenuItemCancel_Click);
			// 
			// MenuItemScripts
			// 
			this.MenuItemScripts.Name = "MenuItemScripts";
			resources.ApplyResources(this.MenuItemScripts, "MenuItemScripts");
			// 
			// MenuItemTools
			// 
			this.MenuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.MenuItemToolsCreateUser,
			this.MenuItemToolsCreateTablespace,
			this.MenuItemToolsGatherTableStatistics,
			this.MenuItemToolsDumpImportSeparator,
			this.MenuItemToolsDumpImport,
			this.MenuItemToolsDumpExport,
			this.MenuItemToolsSpoolFileSeparator,
			this.MenuItemToolsSpoolFile,
			this.MenuItemToolsLogFile,
			this.MenuItemToolsSqlSpySeparator,
			this.MenuItemToolsSqlSpy,
			this.MenuItemToolsSqlErrorSpy,
			this.MenuItemToolsOptionsSeparator,
			this.MenuItemToolsSyntaxColoring,
			this.histroyListToolStripMenuItem,
			this.MenuItemToolsOptions});
			this.MenuItemTools.Name = "MenuItemTools";
			resources.ApplyResources(this.MenuItemTools, "MenuItemTools");
			// 
			// MenuItemToolsCreateUser
			// 
			this.MenuItemToolsCreateUser.Name = "MenuItemToolsCreateUser";
			resources.ApplyResources(this.MenuItemToolsCreateUser, "MenuItemToolsCreateUser");
			this.MenuItemToolsCreateUser.Click += new System.EventHandler(this.createUserToolStripMenuItem_Click);
			// 
			// MenuItemToolsGatherTableStatistics
			// 
			this.MenuItemToolsGatherTableStatistics.Name = "MenuItemToolsGatherTableStatistics";
			resources.ApplyResources(this.MenuItemToolsGatherTableStatistics, "MenuItemToolsGatherTableStatistics");
			this.MenuItemToolsGatherTableStatistics.Click += new System.EventHandler(this.MenuItemToolsOptimize_Click);
			// 
			// MenuItemToolsDumpImportSeparator
			// 
			this.MenuItemToolsDumpImportSeparator.Name = "MenuItemToolsDumpImportSeparator";
			resources.ApplyResources(this.MenuItemToolsDumpImportSeparator, "MenuItemToolsDumpImportSeparator");
			// 
			// MenuItemToolsDumpImport
			// 
			this.MenuItemToolsDumpImport.Name = "MenuItemToolsDumpImport";
			resources.ApplyResources(this.MenuItemToolsDumpImport, "MenuItemToolsDumpImport");
			this.MenuItemToolsDumpImport.Click += new System.EventHandler(this.dumpImportToolStripMenuItem_Click);
			// 
			// MenuItemToolsDumpExport
			// 
			this.MenuItemToolsDumpExport.Name = "MenuItemToolsDumpExport";
			resources.ApplyResources(this.MenuItemToolsDumpExport, "MenuItemToolsDumpExport");
			this.MenuItemToolsDumpExport.Click += new System.EventHandler(this.dumpExportToolStripMenuItem_Click);
			// 
			// MenuItemToolsSpoolFileSeparator
			// 
			this.MenuItemToolsSpoolFileSeparator.Name = "MenuItemToolsSpoolFileSeparator";
			resources.ApplyResources(this.MenuItemToolsSpoolFileSeparator, "MenuItemToolsSpoolFileSeparator");
			// 
			// MenuItemToolsSpoolFile
			// 
			this.MenuItemToolsSpoolFile.Name = "MenuItemToolsSpoolFile";
			resources.ApplyResources(this.MenuItemToolsSpoolFile, "MenuItemToolsSpoolFile");
			this.MenuItemToolsSpoolFile.Click += new System.EventHandler(this.MenuItemToolsSpoolFile_Click);
			// 
			// MenuItemToolsLogFile
			// 
			this.MenuItemToolsLogFile.Name = "MenuItemToolsLogFile";
			resources.ApplyResources(this.MenuItemToolsLogFile, "MenuItemToolsLogFile");
			this.MenuItemToolsLogFile.Click += new System.EventHandler(this.MenuItemToolsLogFile_Click);
			// 
			// MenuItemToolsSqlSpySeparator
			// 
			this.MenuItemToolsSqlSpySeparator.Name = "MenuItemToolsSqlSpySeparator";
			resources.ApplyResources(this.MenuItemToolsSqlSpySeparator, "MenuItemToolsSqlSpySeparator");
			// 
			// MenuItemToolsSqlSpy
			// 
			this.MenuItemToolsSqlSpy.Name = "MenuItemToolsSqlSpy";
			resources.ApplyResources(this.MenuItemToolsSqlSpy, "MenuItemToolsSqlSpy");
			this.MenuItemToolsSqlSpy.Click += new System.EventHandler(this.MenuItemToolsSqlSpy_Click);
			// 
			// MenuItemToolsSqlErrorSpy
			// 
			this.MenuItemToolsSqlErrorSpy.Name = "MenuItemToolsSqlErrorSpy";
			resources.ApplyResources(this.MenuItemToolsSqlErrorSpy, "MenuItemToolsSqlErrorSpy");
			this.MenuItemToolsSqlErrorSpy.Click += new System.EventHandler(this.MenuItemToolsSqlErrorSpy_Click);
			// 
			// MenuItemToolsOptionsSeparator
			// 
			this.MenuItemToolsOptionsSeparator.Name = "MenuItemToolsOptionsSeparator";
			resources.ApplyResources(this.MenuItemToolsOptionsSeparator, "MenuItemToolsOptionsSeparator");
			// 
			// MenuItemToolsSyntaxColoring
			// 
			this.MenuItemToolsSyntaxColoring.Name = "MenuItemToolsSyntaxColoring";
			resources.ApplyResources(this.MenuItemToolsSyntaxColoring, "MenuItemToolsSyntaxColoring");
			this.MenuItemToolsSyntaxColoring.CheckedChanged += new System.EventHandler(this.MenuItemToolsSyntaxColoring_CheckedChanged);
			this.MenuItemToolsSyntaxColoring.Click += new System.EventHandler(this.MenuItemToolsSyntaxColoring_Click);
			// 
			// histroyListToolStripMenuItem
			// 
			this.histroyListToolStripMenuItem.Name = "histroyListToolStripMenuItem";
			resources.ApplyResources(this.histroyListToolStripMenuItem, "histroyListToolStripMenuItem");
			this.histroyListToolStripMenuItem.CheckedChanged += new System.EventHandler(this.histroyListToolStripMenuItem_CheckedChanged);
			this.histroyListToolStripMenuItem.Click += new System.EventHandler(this.histroyListToolStripMenuItem_Click);
			// 
			// MenuItemToolsOptions
			// 
			this.MenuItemToolsOptions.Name = "MenuItemToolsOptions";
			resources.ApplyResources(this.MenuItemToolsOptions, "MenuItemToolsOptions");
			this.MenuItemToolsOptions.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
			// 
			// MenuItemEditUndo
			// 
			this.MenuItemEditUndo.Name = "MenuItemEditUndo";
			resources.ApplyResources(this.MenuItemEditUndo, "MenuItemEditUndo");
			this.MenuItemEditUndo.Click += new System.EventHandler(this.undoToolStripMenuItem_Click);
			// 
			// MenuItemEditCutSeparator
			// 
			this.MenuItemEditCutSeparator.Name = "MenuItemEditCutSeparator";
			resources.ApplyResources(this.MenuItemEditCutSeparator, "MenuItemEditCutSeparator");
			// 
			// MenuItemEditCut
			// 
			this.MenuItemEditCut.Name = "MenuItemEditCut";
			resources.ApplyResources(this.MenuItemEditCut, "MenuItemEditCut");
			this.MenuItemEditCut.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
			// 
			// MenuItemEditCopy
			// 
			this.MenuItemEditCopy.Name = "MenuItemEditCopy";
			resources.ApplyResources(this.MenuItemEditCopy, "MenuItemEditCopy");
			this.MenuItemEditCopy.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// MenuItemEditPaste
			// 
			this.MenuItemEditPaste.Name = "MenuItemEditPaste";
			resources.ApplyResources(this.MenuItemEditPaste, "MenuItemEditPaste");
			this.MenuItemEditPaste.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// MenuItemEditDelete
			// 
			this.MenuItemEditDelete.Name = "MenuItemEditDelete";
			resources.ApplyResources(this.MenuItemEditDelete, "MenuItemEditDelete");
			this.MenuItemEditDelete.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// MenuItemEditFindSeparator
			// 
			this.MenuItemEditFindSeparator.Name = "MenuItemEditFindSeparator";
			resources.ApplyResources(this.MenuItemEditFindSeparator, "MenuItemEditFindSeparator");
			// 
			// MenuItemEditFind
			// 
			this.MenuItemEditFind.Name = "MenuItemEditFind";
			this.MenuItemEditFind.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
			resources.ApplyResources(this.MenuItemEditFind, "MenuItemEditFind");
			this.MenuItemEditFind.Click += new System.EventHandler(this.findToolStripMenuItem_Click);
			// 
			// MenuItemEditFindNext
			// 
			this.MenuItemEditFindNext.Name = "MenuItemEditFindNext";
			this.MenuItemEditFindNext.ShortcutKeys = System.Windows.Forms.Keys.F3;
			resources.ApplyResources(this.MenuItemEditFindNext, "MenuItemEditFindNext");
			this.MenuItemEditFindNext.Click += new System.EventHandler(this.findNextToolStripMenuItem_Click);
			// 
			// MenuItemSelectAllSeparator
			// 
			this.MenuItemSelectAllSeparator.Name = "MenuItemSelectAllSeparator";
			resources.ApplyResources(this.MenuItemSelectAllSeparator, "MenuItemSelectAllSeparator");
			// 
			// MenuItemSelectAll
			// 
			this.MenuItemSelectAll.Name = "MenuItemSelectAll";
			resources.ApplyResources(this.MenuItemSelectAll, "MenuItemSelectAll");
			this.MenuItemSelectAll.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
			// 
			// MenuItemEditClear
			// 
			this.MenuItemEditClear.Name = "MenuItemEditClear";
			this.MenuItemEditClear.ShortcutKeys = System.Windows.Forms.Keys.F4;
			resources.ApplyResources(this.MenuItemEditClear, "MenuItemEditClear");
			this.MenuItemEditClear.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
			// 
			// ContextMenuStripEdit
			// 
			this.ContextMenuStripEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.MenuItemEditUndo,
			this.MenuItemEditCutSeparator,
			this.MenuItemEditCut,
			this.MenuItemEditCopy,
			this.MenuItemEditPaste,
			this.MenuItemEditDelete,
			this.MenuItemEditFindSeparator,
			this.MenuItemEditFind,
			this.MenuItemEditFindNext,
			this.MenuItemEditReplace,
			this.MenuItemSelectAllSeparator,
			this.MenuItemSelectAll,
			this.MenuItemEditClear});
			this.ContextMenuStripEdit.Name = "editContextMenuStrip";
			this.ContextMenuStripEdit.ImageScalingSize = GetPreferredImageScalingSize();
			resources.ApplyResources(this.ContextMenuStripEdit, "ContextMenuStripEdit");
			// 
			// MenuItemEditReplace
			// 
			this.MenuItemEditReplace.Name = "MenuItemEditReplace";
			resources.ApplyResources(this.MenuItemEditReplace, "MenuItemEditReplace");
			this.MenuItemEditReplace.Click += new System.EventHandler(this.MenuItemEditReplace_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ToolStripButtonConnect,
			this.ToolStripButtonExecute});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.ImageScalingSize = GetPreferredImageScalingSize();
			// 
			// ToolStripButtonConnect
			// 
			this.ToolStripButtonConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.ToolStripButtonConnect, "ToolStripButtonConnect");
			this.ToolStripButtonConnect.Name = "ToolStripButtonConnect";
			this.ToolStripButtonConnect.Click += new System.EventHandler(this.ToolStripButtonConnect_Click);
			// 
			// ToolStripButtonExecute
			// 
			this.ToolStripButtonExecute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.ToolStripButtonExecute, "ToolStripButtonExecute");
			this.ToolStripButtonExecute.Name = "ToolStripButtonExecute";
			this.ToolStripButtonExecute.Click += new System.EventHandler(this.ToolStripButtonExecute_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.MainProgressBar,
			this.MainStatusLabel});
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.AutoSize = false;
			// 
			// MainProgressBar
			// 
			this.MainProgressBar.Name = "MainProgressBar";
			resources.ApplyResources(this.MainProgressBar, "MainProgressBar");
			// 
			// MainStatusLabel
			// 
			this.MainStatusLabel.Name = "MainStatusLabel";
			resources.ApplyResources(this.MainStatusLabel, "MainStatusLabel");
			// 
			// textBoxOutput
			// 
			resources.ApplyResources(this.textBoxOutput, "textBoxOutput");
			this.textBoxOutput.HideSelection = false;
			this.textBoxOutput.Name = "textBoxOutput";
			this.textBoxOutput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxOutput_KeyDown);
			this.textBoxOutput.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textBoxOutput_MouseUp);
			this.textBoxOutput.TextChanged += new System.EventHandler(this.textBoxOutput_TextChanged);
			// 
			// treeViewStructure
			// 
			this.treeViewStructure.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.treeViewStructure, "treeViewStructure");
			this.treeViewStructure.FullRowSelect = true;
			this.treeViewStructure.HideSelection = false;
			this.treeViewStructure.Name = "treeViewStructure";
			// 
			// listTopic
			// 
			resources.ApplyResources(this.listTopic, "listTopic");
			this.listTopic.DropDownHeight = 300;
			this.listTopic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.listTopic.FormattingEnabled = true;
			this.listTopic.Name = "listTopic";
			// 
			// panelInner
			// 
			this.panelInner.Controls.Add(this.panelLeft);
			this.panelInner.Controls.Add(this.splitterVertical);
			this.panelInner.Controls.Add(this.panelRight);
			resources.ApplyResources(this.panelInner, "panelInner");
			this.panelInner.Name = "panelInner";
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.textBoxOutput);
			this.panelLeft.Controls.Add(this.splitterHistory);
			this.panelLeft.Controls.Add(this.detailInfoControl1);
			this.panelLeft.Controls.Add(this.splitterHorizontal);
			this.panelLeft.Controls.Add(this.textBoxInput);
			this.panelLeft.Controls.Add(this.panelHistory);
			resources.ApplyResources(this.panelLeft, "panelLeft");
			this.panelLeft.Name = "panelLeft";
			// 
			// splitterHistory
			// 
			resources.ApplyResources(this.splitterHistory, "splitterHistory");
			this.splitterHistory.Name = "splitterHistory";
			this.splitterHistory.TabStop = false;
			// 
			// detailInfoControl1
			// 
			resources.ApplyResources(this.detailInfoControl1, "detailInfoControl1");
			this.detailInfoControl1.Name = "detailInfoControl1";
			// 
			// splitterHorizontal
			// 
			resources.ApplyResources(this.splitterHorizontal, "splitterHorizontal");
			this.splitterHorizontal.Name = "splitterHorizontal";
			this.splitterHorizontal.TabStop = false;
			// 
			// textBoxInput
			// 
			resources.ApplyResources(this.textBoxInput, "textBoxInput");
			this.textBoxInput.HideSelection = false;
			this.textBoxInput.Name = "textBoxInput";
			this.textBoxInput.SyntaxColoring = true;
			this.textBoxInput.SyntaxColorLimit = 3000;
			this.textBoxInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxInput_KeyDown);
			this.textBoxInput.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textBoxInput_MouseUp);
			this.textBoxInput.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxInput_KeyUp);
			this.textBoxInput.TextChanged += new System.EventHandler(this.textBoxInput_TextChanged);
			// 
			// panelHistory
			// 
			this.panelHistory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelHistory.Controls.Add(this.listBoxHistory);
			resources.ApplyResources(this.panelHistory, "panelHistory");
			this.panelHistory.Name = "panelHistory";
			// 
			// listBoxHistory
			// 
			this.listBoxHistory.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBoxHistory.ContextMenuStrip = this.contextMenuStripHistory;
			resources.ApplyResources(this.listBoxHistory, "listBoxHistory");
			this.listBoxHistory.FormattingEnabled = true;
			this.listBoxHistory.Name = "listBoxHistory";
			this.contextMenuStripHistory.ImageScalingSize = GetPreferredImageScalingSize();
			this.listBoxHistory.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxHistory_MouseUp);
			this.listBoxHistory.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxHistory_MouseDoubleClick);
			// 
			// contextMenuStripHistory
			// 
			this.contextMenuStripHistory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.executeSQLToolStripMenuItem,
			this.copyToInputboxToolStripMenuItem,
			this.clearListToolStripMenuItem});
			this.contextMenuStripHistory.Name = "contextMenuStripHistory";
			resources.ApplyResources(this.contextMenuStripHistory, "contextMenuStripHistory");
			// 
			// executeSQLToolStripMenuItem
			// 
			this.executeSQLToolStripMenuItem.Name = "executeSQLToolStripMenuItem";
			resources.ApplyResources(this.executeSQLToolStripMenuItem, "executeSQLToolStripMenuItem");
			this.executeSQLToolStripMenuItem.Click += new System.EventHandler(this.executeSQLToolStripMenuItem_Click);
			// 
			// copyToInputboxToolStripMenuItem
			// 
			this.copyToInputboxToolStripMenuItem.Name = "copyToInputboxToolStripMenuItem";
			resources.ApplyResources(this.copyToInputboxToolStripMenuItem, "copyToInputboxToolStripMenuItem");
			this.copyToInputboxToolStripMenuItem.Click += new System.EventHandler(this.copyToInputboxToolStripMenuItem_Click);
			// 
			// clearListToolStripMenuItem
			// 
			this.clearListToolStripMenuItem.Name = "clearListToolStripMenuItem";
			resources.ApplyResources(this.clearListToolStripMenuItem, "clearListToolStripMenuItem");
			this.clearListToolStripMenuItem.Click += new System.EventHandler(this.clearListToolStripMenuItem_Click);
			// 
			// splitterVertical
			// 
			resources.ApplyResources(this.splitterVertical, "splitterVertical");
			this.splitterVertical.Name = "splitterVertical";
			this.splitterVertical.TabStop = false;
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.treeViewStructure);
			this.panelRight.Controls.Add(this.splitterTree);
			this.panelRight.Controls.Add(this.panel1);
			this.panelRight.Controls.Add(this.listTopic);
			this.panelRight.Controls.Add(this.placeholderColumnInfo);
			resources.ApplyResources(this.panelRight, "panelRight");
			this.panelRight.Name = "panelRight";
			// 
			// splitterTree
			// 
			resources.ApplyResources(this.splitterTree, "splitterTree");
			this.splitterTree.Name = "splitterTree";
			this.splitterTree.TabStop = false;
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// placeholderColumnInfo
			// 
			this.placeholderColumnInfo.Controls.Add(this.columnInfoControl1);
			resources.ApplyResources(this.placeholderColumnInfo, "placeholderColumnInfo");
			this.placeholderColumnInfo.Name = "placeholderColumnInfo";
			// 
			// columnInfoControl1
			// 
			resources.ApplyResources(this.columnInfoControl1, "columnInfoControl1");
			this.columnInfoControl1.Name = "columnInfoControl1";
			// 
			// MenuItemToolsCreateTablespace
			// 
			this.MenuItemToolsCreateTablespace.Name = "MenuItemToolsCreateTablespace";
			resources.ApplyResources(this.MenuItemToolsCreateTablespace, "MenuItemToolsCreateTablespace");
			this.MenuItemToolsCreateTablespace.Click += new System.EventHandler(this.MenuItemToolsCreateTablespace_Click);
			// 
			// SqlSheetControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.panelInner);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Name = "SqlSheetControl";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ContextMenuStripEdit.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.panelInner.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.panelHistory.ResumeLayout(false);
			this.contextMenuStripHistory.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.placeholderColumnInfo.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }
}
