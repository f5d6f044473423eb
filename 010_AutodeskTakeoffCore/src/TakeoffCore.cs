/*
 * Builds and owns the services of one takeoff instance and exposes them through ITakeoffCore. The
 * constructor makes the event managers, viewer, command stack and editor, and applies the project
 * functors. InitializeCore then makes one command per identifier by reflection, plus the
 * processors over the shared CompositeViewer, and raises TakeoffCoreInitialized. FormInitialized,
 * which needs both the commands and the navigator processor, then makes the palette controls and
 * restores each command's settings. Members backed by those steps read null until the step has
 * run. Commands are looked up, enabled and checked by identifier, and auto save is applied only
 * while it is enabled and a project is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.CoreEvents;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.ADRTools;
using Autodesk.Takeoff.Core.CCP;
using Autodesk.Takeoff.Core.Compare;
using Autodesk.Takeoff.Core.ContentBrowser;
using Autodesk.Takeoff.Core.Document;
using Autodesk.Takeoff.Core.EntityHelper;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.Core.Mapping;
using Autodesk.Takeoff.Core.Navigator.UI;
using Autodesk.Takeoff.Core.ProjectFunctors;
using Autodesk.Takeoff.Core.PropertiesPalette.TakeoffProperties;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.Core.Search.UI;
using Autodesk.Takeoff.Core.Selection;
using Autodesk.Takeoff.Core.TakeoffGeometry;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
using TakeoffImportExport;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// The takeoff core: it makes the event managers, the viewer control over the drawing viewer,
    /// the command table and undo stack, the processors and the palettes' controls of one takeoff
    /// instance, applies the project functors to itself and hands each member on to the class that
    /// does the work.
    /// </summary>
    public class TakeoffCore : ITakeoffCore
    {
        /// <summary>
        /// The commands whose class is not named after their identifier (the others are found by
        /// name: identifier X runs XCommand).
        /// </summary>
        private static readonly Dictionary<string, string> sCommandClasses = new Dictionary<string, string>
        {
            { CommandIdentifiers.ViewColor, "ColorCommand" }, { CommandIdentifiers.ViewGrayscale, "GrayScaleCommand" },
            { CommandIdentifiers.ViewBlackAndWhite, "BlackAndWhiteCommand" }, { CommandIdentifiers.ViewToolBar, "ViewToolbarCommand" },
            { CommandIdentifiers.ViewWorkbook, "ViewWorkBookCommand" }, { CommandIdentifiers.ViewTakeoffListPalette, "ViewTakeoffPaletteCommand" },
            { CommandIdentifiers.ViewResetLayout, "ViewResetWindowLayoutCommand" }, { CommandIdentifiers.Turntable, "TurnTableCommand" },
            { CommandIdentifiers.Line, "ShapeLineCommand" }, { CommandIdentifiers.Polyline, "ShapePolylineCommand" },
            { CommandIdentifiers.Rectangle, "ShapeRectangleCommand" }, { CommandIdentifiers.Ellipse, "ShapeEllipseCommand" },
            { CommandIdentifiers.Freehand, "ShapeFreehandCommand" }, { CommandIdentifiers.Callout1, "MarkupCallout1Command" },
            { CommandIdentifiers.DimensionLength, "DimensionLineCommand" }, { CommandIdentifiers.Import, "ImportFileCommand" },
            { CommandIdentifiers.CIP, "CustomerInvolvementProgramCommand" }, { CommandIdentifiers.DbgTakeoffCommandExecute, "DbgTakeoffPluginExecuteCommand" },
            { CommandIdentifiers.LocateInstance, "ContextLocateInstanceCommand" }, { CommandIdentifiers.TakeoffOneClickLinear, "OneClickToolCommand" },
            { CommandIdentifiers.TakeoffPolylineLinear, "PolylineLinearCommand" }, { CommandIdentifiers.TakeoffPolylineArea, "PolylineAreaCommand" },
            { CommandIdentifiers.TakeoffPolylineBackout, "PolylineBackoutCommand" }, { CommandIdentifiers.TakeoffCircleLinear, "CircleLinearCommand" },
            { CommandIdentifiers.TakeoffCircleArea, "CircleAreaCommand" }, { CommandIdentifiers.TakeoffCircleBackout, "CircleBackoutCommand" },
            { CommandIdentifiers.TakeoffRectangleArea, "RectangleAreaCommand" }, { CommandIdentifiers.TakeoffRectangleBackout, "RectangleBackoutCommand" },
            { CommandIdentifiers.TakeoffArcBackout, "ArcBackoutCommand" }, { CommandIdentifiers.TakeoffCount, "CountCommand" },
            { CommandIdentifiers.TakeoffCountBackout, "CountBackoutCommand" }, { CommandIdentifiers.TakeoffPolylineZone, "PolylineZoneCommand" },
            { CommandIdentifiers.AutoTakeoffTools, "AutoTakeoffCommand" },
        };

        private readonly ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Made in field initializers, so they already exist when the functors are applied in the
        /// constructor and when Loaded and Dirtying are hooked.
        /// </summary>
        private readonly ProjectEventManager mProjectEventManager = new ProjectEventManager();
        private readonly DocumentEventManager mDocumentEventManager = new DocumentEventManager();
        private readonly CoreEventManager mCoreEventManager = new CoreEventManager();
        private readonly TakeoffEventManager mTakeoffEventManager;
        private readonly ToolsManager mToolsManager = new ToolsManager();
        private readonly CommandStack mCommandStack = new CommandStack();
        private readonly SheetVisitingManager mSheetVisiting = new SheetVisitingManager();
        /// <summary>
        /// Maps an identifier to its command. InitializeCore fills it once, and FormInitialized and
        /// GetCommandByIdentifier read it; an identifier whose class is not found has no entry.
        /// </summary>
        private readonly Dictionary<string, ACommand> mCommands = new Dictionary<string, ACommand>();
        private readonly TakeoffEntityDbHelper mEntityDbHelper = new TakeoffEntityDbHelper();
        private readonly TakeoffSelectionSet mSelectionSet = new TakeoffSelectionSet();
        /// <summary>
        /// The one viewer shared by the command stack, the editor, the viewer-bound processors and
        /// the tools processor.
        /// </summary>
        private readonly CompositeViewer mViewer = new CompositeViewer { Dock = DockStyle.Fill };
        /// <summary>
        /// One functor instance for the core's whole life. It is applied and released as auto save
        /// is turned on and off, and it keeps the interval.
        /// </summary>
        private readonly AutoSaveFunctor mAutoSave = new AutoSaveFunctor();
        /// <summary>
        /// Made in FormInitialized and null until then, which SaveCommandSettings checks.
        /// </summary>
        private CommandsStateHelperCollection mCommandStates;
        /// <summary>
        /// True while mAutoSave is applied to this core. It keeps ApplyAutoSave from applying the
        /// functor twice, and keeps ReleaseFrom from running when the functor was never applied.
        /// </summary>
        private bool mAutoSaveApplied;
        private bool mAutoSaveEnabled;
        private bool mInitialized;

        private TakeoffCommandsManager mCommandsManager;
        private TakeoffItemTypeHistory mItemTypeHistory;
        private TakeoffToolsProcessor mToolsProcessor;
        private CustomScaleTool mCustomScaleTool;
        private AutoTakeoffProcessor mAutoTakeoffProcessor;
        private SheetLegendProcessor mSheetLegendProcessor;
        private ZoneProcessor mZoneProcessor;
        private CompareProcessor mCompareProcessor;
        private CCPProcessor mCCPProcessor;
        private LabelProcessor mLabelProcessor;
        private TakeoffGeometryProcessor mGeometryProcessor;
        private NavigatorProcessor mNavigatorProcessor;
        private TakeoffPropertiesControl mPropertiesControl;
        private SearchControl mSearchControl;
        private NavigatorControl mNavigatorControl;
        private Report mReport;

        public event EventHandler Undoing;
        public event EventHandler Redoing;
        public event EventHandler TakeoffCoreInitialized;
        public event EventHandler<PreCreateContextMenuEventArgs> PreCreateContextMenu;
        public event EventHandler<CreateUIContextMenuEventArgs> CreateContextMenu;
        public event EventHandler<CreateUIContextMenuEventArgs> ContextMenuState;
        public event EventHandler ShowContextMenu;
        public event EventHandler CloseContextMenu;
        public event Autodesk.Takeoff.Common.Interfaces.CommandEventHandler CommandEvent;

        /// <summary>
        /// The functors are applied at once, before the core is initialized, so that they see the
        /// core's initialization and the first project.
        /// </summary>
        public TakeoffCore(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            mTakeoffEventManager = new TakeoffEventManager(takeoffInstance);
            mCommandStack.TakeoffInstance = takeoffInstance;
            mCommandStack.CompositeViewer = mViewer;
            TakeoffInstanceEditor = new TakeoffInstanceEditor(mViewer);
            TakeoffFileImport = new TakeoffFileImport();
            // Each functor's ApplyTo runs in this fixed order, against a core whose commands and
            // processors are not made yet.
            foreach (IFunctor<ITakeoffCore> functor in new IFunctor<ITakeoffCore>[] { new UserNameFunctor(), new CommandStateFunctor(),
                new CompareCommandStateFunctor(), new FileHistoryFunctor(), new CreateReportHistoryFunctor(), new ClipBoardClearFunctor(),
                new UnitAndScaleFunctor() })
            {
                functor.ApplyTo(this);
            }
            // Auto save runs while a project is open: it is applied to the core with the first
            // project loaded, and is released when it is turned off.
            mProjectEventManager.Loaded += (sender, e) => ApplyAutoSave();
            // The title is refreshed each time the project raises Dirtying.
            mProjectEventManager.Dirtying += (sender, e) => ResetFormTitle();
        }

        #region Initialization

        /// <summary>
        /// Makes the commands, the processors and the tools processor over the viewer.
        /// </summary>
        public void InitializeCore()
        {
            Assembly core = typeof(TakeoffCore).Assembly;
            // Every public static field of CommandIdentifiers is tried. Its string value is the
            // key, and the class name comes from sCommandClasses or, failing that, from the
            // field's name rather than its value; for example, a field Rotate gives RotateCommand.
            foreach (FieldInfo field in typeof(CommandIdentifiers).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string id = field.GetValue(null) as string;
                string className;
                if (id == null || !sCommandClasses.TryGetValue(id, out className))
                {
                    className = field.Name + "Command";
                }
                Type type = core.GetType("Autodesk.Takeoff.Core.Commands." + className);
                // A class is used only when it exists in Autodesk.Takeoff.Core.Commands of this
                // assembly, derives from ACommand, and has a constructor, public or not, taking
                // just an ITakeoffInstance.
                ConstructorInfo constructor = type == null || !typeof(ACommand).IsAssignableFrom(type) ? null
                    : type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ITakeoffInstance) }, null);
                // Fields that are not strings, and classes that are not found, add nothing. Two
                // fields with the same value keep the command of the first field read.
                if (id != null && constructor != null && !mCommands.ContainsKey(id))
                {
                    // The command's constructor receives the instance, not the core.
                    mCommands[id] = (ACommand)constructor.Invoke(new object[] { mTakeoffInstance });
                }
            }

            // Each processor is made once per core; those that take mViewer share the one viewer.
            mCommandsManager = new TakeoffCommandsManager(mTakeoffInstance);
            mItemTypeHistory = new TakeoffItemTypeHistory(mTakeoffInstance);
            mAutoTakeoffProcessor = new AutoTakeoffProcessor(mTakeoffInstance);
            mGeometryProcessor = new TakeoffGeometryProcessor(mViewer, mTakeoffInstance);
            mSheetLegendProcessor = new SheetLegendProcessor(mViewer, mTakeoffInstance);
            mZoneProcessor = new ZoneProcessor(mTakeoffInstance);
            mCompareProcessor = new CompareProcessor(mTakeoffInstance);
            mCCPProcessor = new CCPProcessor(mViewer);
            mLabelProcessor = new LabelProcessor(mTakeoffInstance);
            mNavigatorProcessor = new NavigatorProcessor(mViewer);
            // The tools processor must exist before CustomScaleTool, which takes it as an
            // argument.
            mToolsProcessor = new TakeoffToolsProcessor(mViewer, this);
            mCustomScaleTool = new CustomScaleTool(this, mToolsProcessor);
            // No field keeps these two processors, and the core does not reach them again.
            new TakeoffSelectionProcessor(mTakeoffInstance, mViewer);
            new CalculationProcessor(mTakeoffInstance);
            // Enabling here applies auto save only if a project is already open; otherwise the
            // Loaded handler applies it later. The interval lives on the functor, so setting it
            // after enabling still holds.
            AutoSaveEnabled = mTakeoffInstance.TakeoffSettings.AutoSaveEnabled;
            AutoSaveInterval = mTakeoffInstance.TakeoffSettings.AutoSaveInterval;

            // Set only after every processor exists, so TakeoffCoreInitialized handlers and
            // readers of Initialized see a complete core.
            mInitialized = true;
            EventHandler initialized = TakeoffCoreInitialized;
            if (initialized != null)
            {
                initialized(this, EventArgs.Empty);
            }
        }

        public bool Initialized
        {
            get { return mInitialized; }
        }

        /// <summary>
        /// With the main window there, the palettes' controls are made and each command takes the
        /// settings it saved.
        /// </summary>
        public void FormInitialized()
        {
            // Needs InitializeCore first, because NavigatorControl takes mNavigatorProcessor and
            // the loop below reads mCommands.
            mPropertiesControl = new TakeoffPropertiesControl(this);
            mSearchControl = new SearchControl(mTakeoffInstance);
            mNavigatorControl = new NavigatorControl(mNavigatorProcessor, mTakeoffInstance);
            mReport = new Report(mTakeoffInstance);
            mCommandStates = new CommandsStateHelperCollection(this);
            // One state helper per command that was created, so identifiers without a command
            // class have no saved settings.
            foreach (string id in mCommands.Keys)
            {
                mCommandStates.Add(id);
            }
            mCommandStates.ApplySettings();
        }

        /// <summary>
        /// Each command saves its settings (the palettes shown, the options chosen).
        /// </summary>
        public void SaveCommandSettings()
        {
            // Before FormInitialized there are no command states, so nothing is saved.
            if (mCommandStates != null)
            {
                mCommandStates.SaveSettings();
            }
        }

        #endregion

        public ITakeoffInstance TakeoffInstance
        {
            get { return mTakeoffInstance; }
        }

        /// <summary>
        /// The window title names the open project, marked while it has unsaved changes.
        /// </summary>
        public void ResetFormTitle()
        {
            ITakeoffProject project = mTakeoffInstance.ActiveProject;
            // A dirty project at path P shows as "P*"; with no project the name is empty.
            mTakeoffInstance.TakeoffApplication.SetFileName(project == null ? string.Empty : project.FilePath + (project.IsDirty ? "*" : string.Empty));
        }

        public string InitialTemplate { get; set; }

        public ITakeoffItemTypeHistory TakeoffItemTypeHistory
        {
            get { return mItemTypeHistory; }
        }

        public ITakeoffSelectionSet SelectionSet
        {
            get { return mSelectionSet; }
        }

        #region Commands

        public ACommand GetCommandByIdentifier(string id)
        {
            ACommand command;
            // Dictionary throws on a null key, so a null id is answered with null first; unknown
            // identifiers also give null.
            return id != null && mCommands.TryGetValue(id, out command) ? command : null;
        }

        public void CheckCommand(string command, bool isChecked)
        {
            ACommand found = GetCommandByIdentifier(command);
            if (found != null)
            {
                // Unknown identifiers are ignored silently.
                found.Checked = isChecked;
            }
        }

        public void EnableCommand(string command, bool enabled)
        {
            ACommand found = GetCommandByIdentifier(command);
            if (found != null)
            {
                found.Enabled = enabled;
            }
            // The viewer is told even when the core has no command with that identifier.
            mViewer.EnableCommand(command, enabled);
        }

        /// <summary>
        /// A plug-in's command is enabled when the core holds it enabled.
        /// </summary>
        public bool IsEnablePlugins(string plugincommand)
        {
            ACommand command = GetCommandByIdentifier(plugincommand);
            // False for any identifier the core has no command for.
            return command != null && command.Enabled;
        }

        public void EnableRotateCommand(bool enabled)
        {
            // Each of the three rotate identifiers goes through EnableCommand, so the viewer is
            // told about all three even without core commands.
            EnableCommand(CommandIdentifiers.Rotate, enabled);
            EnableCommand(CommandIdentifiers.RotateLeft, enabled);
            EnableCommand(CommandIdentifiers.Rotate180, enabled);
        }

        public void OnCommandEvent(UndoableCommandBlock block)
        {
            // The block goes onto the stack before CommandEvent is raised, so handlers see it
            // already recorded.
            mCommandStack.OnCommandEvent(block);
            Autodesk.Takeoff.Common.Interfaces.CommandEventHandler handler = CommandEvent;
            if (handler != null)
            {
                handler(this, new CommandEventArgs(block));
            }
        }

        public void OnCommandEvent(AUndoableCommand Cmd)
        {
            // A single command is wrapped in a block of its own and takes the same path.
            OnCommandEvent(new UndoableCommandBlock(Cmd));
        }

        public void Undo()
        {
            // Undoing is raised before the stack acts, so handlers see the state that is about to
            // be undone; Redo raises Redoing first in the same way.
            OnUndoing();
            mCommandStack.Undo();
        }

        public void Redo()
        {
            OnRedoing();
            mCommandStack.Redo();
        }

        public void OnUndoing()
        {
            EventHandler handler = Undoing;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void OnRedoing()
        {
            EventHandler handler = Redoing;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void ClearCommandStack()
        {
            mCommandStack.Clear();
        }

        #endregion

        #region Tools

        public void ChangeActiveTool(ViewerTool tool)
        {
            // A viewer tool the factory knows is routed through the identifier overload, so the
            // takeoff tool is initialized and the tools manager records it. Any other viewer tool
            // only changes the viewer and leaves ToolsManager.ActiveTool as it was.
            string identify = ToolFactory.GetIdentify(tool);
            if (identify != null)
            {
                ChangeActiveTool(identify);
            }
            else
            {
                mViewer.CurrentViewerTool = tool;
            }
        }

        /// <summary>
        /// The tool of the token is initialized and the viewer takes its viewer tool.
        /// </summary>
        public void ChangeActiveTool(string tool)
        {
            ViewerTool viewerTool;
            // When GetTool finds no takeoff tool, nothing is initialized, but the viewer still
            // takes viewerTool and the token is still recorded as active.
            Tool activeTool = ToolFactory.GetTool(tool, 0, mTakeoffInstance, mToolsManager, out viewerTool);
            if (activeTool != null)
            {
                activeTool.init();
            }
            mViewer.CurrentViewerTool = viewerTool;
            mToolsManager.ActiveTool = tool;
        }

        public IToolsManager ToolsManager
        {
            get { return mToolsManager; }
        }

        public ICustomScaleTool CustomScaleTool
        {
            get { return mCustomScaleTool; }
        }

        #endregion

        #region Controls

        public Control ViewerControl
        {
            get { return mViewer; }
        }

        /// <summary>
        /// Null until FormInitialized makes it, as are the search, navigator and report controls.
        /// </summary>
        public IPropertiesControl PropertiesControl
        {
            get { return mPropertiesControl; }
        }

        public Control SearchControl
        {
            get { return mSearchControl; }
        }

        public Control NavigatorControl
        {
            get { return mNavigatorControl; }
        }

        public Control ReportViewer
        {
            get { return mReport; }
        }

        /// <summary>
        /// The bookmarks, workbook, takeoff list, markup, layers, model and symbols palettes are in
        /// no part: they have no control.
        /// </summary>
        public Control BookmarksControl
        {
            get { return null; }
        }

        public Control Workbook
        {
            get { return null; }
        }

        public Control TakeoffListPalette
        {
            get { return null; }
        }

        public Control MarkupControl
        {
            get { return null; }
        }

        public Control LayersControl
        {
            get { return null; }
        }

        public Control ModelControl
        {
            get { return null; }
        }

        public Control SymbolsControl
        {
            get { return null; }
        }

        public void ShowProgress(bool show)
        {
            // Progress is shown only as the wait cursor on the main form.
            mTakeoffInstance.TakeoffForm.Form.UseWaitCursor = show;
        }

        #endregion

        public ITakeoffFileImport TakeoffFileImport { get; set; }

        #region Sheet visiting

        public bool PublishNeedVisitingAllSheets { get; set; }

        /// <summary>
        /// The per-sheet flags are keyed by href and kept by mSheetVisiting; these members only
        /// forward to it.
        /// </summary>
        public bool GetSheetVisitingDirty(string href)
        {
            return mSheetVisiting.GetDirty(href);
        }

        public void SetSheetVisitingDirty(string href, bool bFlag)
        {
            mSheetVisiting.SetDirty(href, bFlag);
        }

        public bool HasPendingVisiting()
        {
            return mSheetVisiting.HasPendingVisiting();
        }

        public void ClearSheetVisitingDirty()
        {
            mSheetVisiting.ClearDirty();
        }

        public void ClearSheetNeedHandles()
        {
            mSheetVisiting.ClearSheetNeedHandles();
        }

        public void SetSheetNeedHandle(string href, bool bFlag)
        {
            mSheetVisiting.SetSheetNeedHandle(href, bFlag);
        }

        public bool GetSheetNeedHandle(string href)
        {
            return mSheetVisiting.GetSheetNeedHandle(href);
        }

        public bool NeedVisited()
        {
            return mSheetVisiting.NeedVisited();
        }

        #endregion

        public bool Create { get; set; }

        /// <summary>
        /// Model takeoff runs through the model takeoff tool; the core itself takes off nothing.
        /// </summary>
        public IList<ITakeoffEntity> DoModelTakeoff()
        {
            // Returns a new empty list on every call.
            return new List<ITakeoffEntity>();
        }

        #region Templates

        /// <summary>
        /// The template import is in no part (ImportUtilities waits for members that 009's
        /// template-import tree lacks): a template is remembered as the project's initial one.
        /// </summary>
        public void ApplyTemplate(string fileName, bool prompt, MergeChoice defaultMerge)
        {
            InitialTemplate = fileName;
        }

        public string SelectTemplate(string initialDir)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { InitialDirectory = initialDir })
            {
                // A cancelled dialog gives the empty string, not null.
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
            }
        }

        public string[] GetTemplatesInDirectory(string path)
        {
            // Lists every file directly inside path, whatever its extension and without
            // subfolders; a missing directory gives an empty array.
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        #endregion

        /// <summary>
        /// No part holds a canvas clipboard: markups are copied through the markup clipboard
        /// processor.
        /// </summary>
        public IClipboard CanvasCCPClipboard
        {
            get { return null; }
        }

        public ITakeoffInstanceEditor TakeoffInstanceEditor { get; set; }

        public ITakeoffEntityDBHelper TakeoffEntityDbHelper
        {
            get { return mEntityDbHelper; }
        }

        public IAutoTakeoffProcessor AutoTakeoffProcessor
        {
            get { return mAutoTakeoffProcessor; }
        }

        public ISheetLegendProcessor SheetLegendProcessor
        {
            get { return mSheetLegendProcessor; }
        }

        public IZoneProcessor ZoneProcessor
        {
            get { return mZoneProcessor; }
        }

        public ICompareProcessor CompareProcessor
        {
            get { return mCompareProcessor; }
        }

        public IMarkupCCPProcessor MarkupCCPProcessor
        {
            get { return mCCPProcessor; }
        }

        public ILabelProcessor LabelProcessor
        {
            get { return mLabelProcessor; }
        }

        public ITakeoffCommandsManager TakeoffCommandsManager
        {
            get { return mCommandsManager; }
        }

        public ITakeoffEventManager TakeoffEventManager
        {
            get { return mTakeoffEventManager; }
        }

        public IGeometryProcessor GeometryProcessor
        {
            get { return mGeometryProcessor; }
        }

        public ICoreEventManager CoreEventManager
        {
            get { return mCoreEventManager; }
        }

        public IDocumentEventManager DocumentEventManager
        {
            get { return mDocumentEventManager; }
        }

        public IProjectEventManager ProjectEventManager
        {
            get { return mProjectEventManager; }
        }

        #region Auto save

        /// <summary>
        /// Turning auto save on applies the auto save functor while a project is open; turning it
        /// off releases it.
        /// </summary>
        public bool AutoSaveEnabled
        {
            get { return mAutoSaveEnabled; }
            set
            {
                // For example: turned on with no project open, nothing is applied until Loaded
                // fires; turned off, the functor is released only if it was applied; turned on
                // twice, it is applied once.
                mAutoSaveEnabled = value;
                if (value)
                {
                    ApplyAutoSave();
                }
                else if (mAutoSaveApplied)
                {
                    // ReleaseFrom undoes ApplyTo on this core. The flag is cleared so that a later
                    // enable or project load applies the functor again.
                    mAutoSave.ReleaseFrom(this);
                    mAutoSaveApplied = false;
                }
            }
        }

        public TimeSpan AutoSaveInterval
        {
            // Kept on the functor itself, so the interval holds whether or not auto save is
            // currently applied.
            get { return mAutoSave.AutoSaveInterval; }
            set { mAutoSave.AutoSaveInterval = value; }
        }

        private void ApplyAutoSave()
        {
            // All three conditions must hold. This runs from the setter and from every project
            // Loaded event, and mAutoSaveApplied stops a second load from applying the functor
            // again.
            if (mAutoSaveEnabled && !mAutoSaveApplied && mTakeoffInstance.ActiveProject != null)
            {
                mAutoSave.ApplyTo(this);
                mAutoSaveApplied = true;
            }
        }

        #endregion
    }
}
