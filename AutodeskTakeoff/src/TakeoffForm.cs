using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.CommandHandlers;

namespace Autodesk.Takeoff
{
    /// <summary>
    /// The main window: the menus run the core's commands, the viewer fills the working area, the
    /// palettes that the view commands create stand on the right and the documents palette on the
    /// left; keys pressed anywhere in it are the instance's global keys and the hotkeys.
    /// The takeoff list, workbook and documents browser are in no part: the window answers for them
    /// with empty panels, no expanded entity, whole-project rows and browser calls that do nothing.
    /// </summary>
    internal class TakeoffForm : Form, ITakeoffForm, IHotkeyManager, IWorkingArea, ITakeoffListPalette, IWorkbookProcessor, IHContentBrowser
    {
        private readonly TakeoffInstance mInstance;
        private readonly List<IControlPalette> mPalettes = new List<IControlPalette>();
        private readonly ContextualToolStrip mContextualToolbar = new ContextualToolStrip { Name = "ContextualToolbar" };
        private readonly Panel mWorkPanel = new Panel { Dock = DockStyle.Fill, Name = "WorkPanel" };
        private readonly Panel mPalettePanel = new Panel { Dock = DockStyle.Right, Width = 300, Name = "Palettes" };
        private readonly Panel mDocuments = new Panel { Dock = DockStyle.Fill, Name = "Documents" };
        private readonly Panel mEmptyPalette = new Panel { Dock = DockStyle.Fill };
        private readonly ToolStripMenuItem mRecentFiles = new ToolStripMenuItem("Recent Files");
        private readonly ToolStripMenuItem mRecentReports = new ToolStripMenuItem("Recent Reports");
        private int mActiveRecentFileIndex = -1;
        private int mActiveRecentReportIndex = -1;
        private bool mActivated;

        public event EventHandler<KeyEventArgs> HotkeyDown;
        public event EventHandler<KeyEventArgs> HotkeyUp;
        public event FormClosingEventHandler TakeoffFormClosing;

        public TakeoffForm(TakeoffInstance instance)
        {
            mInstance = instance;
            ITakeoffSettings settings = instance.TakeoffSettings;
            Text = instance.TakeoffApplication.ApplicationProductName;
            Icon = instance.TakeoffApplication.ApplicationIcon;
            Size = settings.MainFormSize;
            KeyPreview = true;
            mWorkPanel.Controls.Add(instance.TakeoffCore.ViewerControl);
            Controls.Add(mWorkPanel);
            Controls.Add(new Splitter { Dock = DockStyle.Right });
            Controls.Add(mPalettePanel);
            Controls.Add(mContextualToolbar);
            Controls.Add(CreateMenu());
            KeyDown += (sender, e) => OnHotkey(HotkeyDown, e);
            KeyUp += (sender, e) => OnHotkey(HotkeyUp, e);
            Activated += (sender, e) => mActivated = true;
            Deactivate += (sender, e) => mActivated = false;
        }

        private MenuStrip CreateMenu()
        {
            MenuStrip menu = new MenuStrip { Name = "MainMenu" };
            menu.Items.Add(Menu("&File", Item("&New...", CommandIdentifiers.NewProject), Item("&Open...", CommandIdentifiers.Open),
                Item("&Save", CommandIdentifiers.Save), Item("&Close", CommandIdentifiers.Close), mRecentFiles,
                Item("&Print...", CommandIdentifiers.Print), Item("Project Se&ttings...", CommandIdentifiers.ProjectSetting),
                Item("E&xit", CommandIdentifiers.Exit)));
            menu.Items.Add(Menu("&Edit", Item("&Undo", CommandIdentifiers.Undo), Item("&Redo", CommandIdentifiers.Redo),
                Item("Cu&t", CommandIdentifiers.Cut), Item("&Copy", CommandIdentifiers.Copy), Item("&Paste", CommandIdentifiers.Paste),
                Item("Select &All", CommandIdentifiers.SelectAll), Item("Pre&ferences...", CommandIdentifiers.Preferences)));
            menu.Items.Add(Menu("&View", Item("&Documents", CommandIdentifiers.ViewDocuments), Item("&Properties", CommandIdentifiers.ViewProperties),
                Item("&Search", CommandIdentifiers.ViewSearch), Item("&Navigator", CommandIdentifiers.ViewNavigator),
                Item("&Toolbar", CommandIdentifiers.ViewToolBar), Item("&Labels", CommandIdentifiers.ViewLabels),
                Item("&Fit to Window", CommandIdentifiers.FitToWindow), Item("&Reset Layout", CommandIdentifiers.ViewResetLayout)));
            menu.Items.Add(Menu("&Takeoff", Item("&Select", CommandIdentifiers.Selector), Item("&Pan", CommandIdentifiers.Pan),
                Item("&Count", CommandIdentifiers.TakeoffCount), Item("&Linear", CommandIdentifiers.TakeoffPolylineLinear),
                Item("&Area", CommandIdentifiers.TakeoffPolylineArea), Item("&Backout", CommandIdentifiers.TakeoffPolylineBackout),
                Item("&Zone", CommandIdentifiers.TakeoffPolylineZone), Item("A&uto Takeoff", CommandIdentifiers.AutoTakeoffTools),
                Item("Sheet Sca&le...", CommandIdentifiers.SheetScale), Item("C&ompare...", CommandIdentifiers.Compare)));
            menu.Items.Add(Menu("&Reports", Item("&Create Report...", CommandIdentifiers.CreateReports), mRecentReports,
                Item("&Save Report...", CommandIdentifiers.SaveReport), Item("&Print Report...", CommandIdentifiers.PrintReport)));
            menu.Items.Add(Menu("&Help", Item("&Help", CommandIdentifiers.HelpProduct), Item("&Getting Started", CommandIdentifiers.GettingStarted)));
            return menu;
        }

        private static ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem(text);
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        /// <summary>
        /// A menu item runs its command and is checked as the command is. Most commands are made
        /// disabled and nothing in the parts enables them, so the items stay enabled.
        /// </summary>
        private ToolStripMenuItem Item(string text, string identifier)
        {
            ACommand command = mInstance.TakeoffCore.GetCommandByIdentifier(identifier);
            ToolStripMenuItem item = new ToolStripMenuItem(text) { Name = identifier, Enabled = command != null };
            if (command != null)
            {
                item.Checked = command.Checked;
                command.PropertyChanged += (sender, e) => item.Checked = command.Checked;
                item.Click += (sender, e) => command.Execute();
            }
            return item;
        }

        /// <summary>
        /// Opens a project file as File, Open does once the file is chosen.
        /// </summary>
        public void OpenFile(string fileName)
        {
            mInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.Open, new OpenContext(fileName));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            ACommand lastChance = mInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.LastChanceSaveExit);
            CancelEventArgs cancel = new CancelEventArgs();
            lastChance.Tag = cancel;
            lastChance.Execute();
            e.Cancel = cancel.Cancel;
            FormClosingEventHandler handler = TakeoffFormClosing;
            if (handler != null)
            {
                handler(this, e);
            }
            base.OnFormClosing(e);
            if (!e.Cancel)
            {
                mInstance.CloseProject();
            }
        }

        private void OnHotkey(EventHandler<KeyEventArgs> handler, KeyEventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region ITakeoffForm

        public Form Form
        {
            get { return this; }
        }

        public IHotkeyManager HotkeyManager
        {
            get { return this; }
        }

        public IWorkingArea WorkingArea
        {
            get { return this; }
        }

        public IContextualToolbar ContextualToolbar
        {
            get { return mContextualToolbar; }
        }

        public IList<IControlPalette> ControlPalettes
        {
            get { return mPalettes; }
        }

        public IControlPalette CreateControlPalette(Guid ControlID)
        {
            ControlPalette palette = new ControlPalette(ControlID);
            mPalettes.Add(palette);
            mPalettePanel.Controls.Add(palette);
            return palette;
        }

        public IControlPalette CreateControlPalette(Point location, Size size, Guid ControlID)
        {
            IControlPalette palette = CreateControlPalette(ControlID);
            palette.ControlPaletteSize = size;
            return palette;
        }

        public IControlPalette FindControlPalette(Guid ControlID)
        {
            return mPalettes.Find(palette => ((ControlPalette)palette).ControlID == ControlID);
        }

        public void RemoveControlPaletteFromList(IControlPalette controlPalette)
        {
            mPalettes.Remove(controlPalette);
            mPalettePanel.Controls.Remove((Control)controlPalette);
        }

        /// <summary>
        /// The palettes are docked in the window: the layout kept is the window's size.
        /// </summary>
        public void SaveDockLayoutToXml()
        {
            mInstance.TakeoffSettings.MainFormSize = Size;
        }

        public void RestoreLayoutFromXml(bool bDefaultLayout)
        {
            if (!bDefaultLayout)
            {
                Size = mInstance.TakeoffSettings.MainFormSize;
            }
            mPalettePanel.Width = 300;
        }

        public bool IsFirstLaunch()
        {
            return mInstance.TakeoffSettings.FirstLaunch;
        }

        public bool IsResetLayout
        {
            get { return false; }
        }

        public bool IsFileOpened { get; set; }

        public bool ToolPaletteVisible
        {
            get { return mContextualToolbar.Visible; }
            set { mContextualToolbar.Visible = value; }
        }

        public int ActiveRecentFileIndex
        {
            get { return mActiveRecentFileIndex; }
        }

        public void SetRecentFileList(ArrayList fileList)
        {
            FillRecent(mRecentFiles, fileList, CommandIdentifiers.RecentFile, index => mActiveRecentFileIndex = index);
        }

        public int ActiveRecentReportIndex
        {
            get { return mActiveRecentReportIndex; }
        }

        public void SetRecentReportsList(ArrayList reportsList)
        {
            FillRecent(mRecentReports, reportsList, CommandIdentifiers.RecentReports, index => mActiveRecentReportIndex = index);
        }

        /// <summary>
        /// Each entry runs the recent command with itself as the active entry.
        /// </summary>
        private void FillRecent(ToolStripMenuItem menu, ArrayList entries, string identifier, Action<int> activate)
        {
            menu.DropDownItems.Clear();
            for (int i = 0; i < entries.Count; i++)
            {
                int index = i;
                menu.DropDownItems.Add(entries[i].ToString(), null, (sender, e) =>
                {
                    activate(index);
                    mInstance.TakeoffCore.GetCommandByIdentifier(identifier).Execute();
                });
            }
        }

        public bool IsActivated
        {
            get { return mActivated; }
        }

        public ITakeoffListPalette TakeoffListPalette
        {
            get { return this; }
        }

        public IWorkbookProcessor WorkbookProcessor
        {
            get { return this; }
        }

        public Control DocumentsControl
        {
            get { return mDocuments; }
        }

        public IHContentBrowser HContentBrowser
        {
            get { return this; }
        }

        #endregion

        #region IWorkingArea

        public Control CurrentControl
        {
            get { return mWorkPanel.Controls.Count > 0 ? mWorkPanel.Controls[0] : null; }
            set
            {
                mWorkPanel.Controls.Clear();
                mWorkPanel.Controls.Add(value);
            }
        }

        public Panel DockWindow
        {
            get { return mPalettePanel; }
        }

        public Control WorkPanel
        {
            get { return mWorkPanel; }
        }

        public void ShowDockWindow()
        {
            mPalettePanel.Show();
        }

        public void HideDockWindow()
        {
            mPalettePanel.Hide();
        }

        #endregion

        #region Takeoff list, workbook and documents browser (in no part)

        public bool ShowObject
        {
            get { return false; }
        }

        public bool IsExpanded(ITakeoffEntity entity)
        {
            return false;
        }

        Control ITakeoffListPalette.Control
        {
            get { return mEmptyPalette; }
        }

        public Font RowFont
        {
            get { return Font; }
        }

        public Control Workbook
        {
            get { return mEmptyPalette; }
        }

        public bool SheetOnly
        {
            get { return false; }
        }

        public ITakeoffEntity SelectedSheet
        {
            get { return null; }
        }

        public IList<ColumnInfo> DetailViewColumnsInfo
        {
            get { return new List<ColumnInfo>(); }
        }

        public IList<ColumnInfo> SummaryViewColumnsInfo
        {
            get { return new List<ColumnInfo>(); }
        }

        public IList<ITakeoffGroup> GetSortedSheets()
        {
            return new List<ITakeoffGroup>();
        }

        public bool IsPropertyValueColumn(ColumnInfo info)
        {
            return false;
        }

        public bool IsPropertyUnitColumn(ColumnInfo info)
        {
            return false;
        }

        public void SetCurrentView(string viewName)
        {
            mInstance.TakeoffSettings.HContentBrowserViewName = viewName;
        }

        public void CreateNewFolder()
        {
        }

        public void ShowProperties(IDocumentElement element, int initialPageNumber)
        {
        }

        public void VisitingAllSheets(string title, string instruction, bool visitVisited, bool resumeAfterVisit, string publishedFile, bool bNeedToSetDirty)
        {
        }

        public void PublishToDWF(ITakeoffInstance takeoffInstance, string publishFilePath)
        {
        }

        #endregion

        /// <summary>
        /// The tool bar that the tools fill with their controls.
        /// </summary>
        private sealed class ContextualToolStrip : ToolStrip, IContextualToolbar
        {
        }

        /// <summary>
        /// A palette docked on the right of the window: its title over the controls it holds, and a
        /// close button.
        /// </summary>
        private sealed class ControlPalette : Panel, IControlPalette
        {
            private readonly Label mTitle = new Label { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.ActiveCaption };

            public event EventHandler PaletteClosed;

            public ControlPalette(Guid controlID)
            {
                ControlID = controlID;
                Dock = DockStyle.Top;
                Height = 300;
                Button close = new Button { Text = "x", Dock = DockStyle.Right, Width = 20 };
                close.Click += (sender, e) =>
                {
                    Hide();
                    EventHandler handler = PaletteClosed;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                };
                mTitle.Controls.Add(close);
                Controls.Add(mTitle);
                ControlAdded += (sender, e) => mTitle.SendToBack();
            }

            public Guid ControlID { get; private set; }

            public string Title
            {
                get { return mTitle.Text; }
                set { mTitle.Text = value; }
            }

            public Size ControlPaletteSize
            {
                get { return Size; }
                set { Height = value.Height > 0 ? value.Height : Height; }
            }

            public Point ControlPaletteLocation
            {
                get { return Location; }
                set { }
            }

            public bool IsPanelFloat
            {
                get { return false; }
            }
        }
    }
}
