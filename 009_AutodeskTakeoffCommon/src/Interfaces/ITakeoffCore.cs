using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Signature of the handler for CommandEvent, raised when undoable commands or command blocks
    /// run.
    /// </summary>
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    /// <summary>
    /// Central service hub: exposes the panels, processors, event managers, undo stack and
    /// per-sheet visiting state.
    /// </summary>
    public interface ITakeoffCore
    {
        /// <summary>
        /// Returns the current instance of the takeoff instance.
        /// </summary>
        ITakeoffInstance TakeoffInstance { get; }

        /// <summary>
        /// Initialized reports whether this call has completed; TakeoffCoreInitialized is raised
        /// afterwards.
        /// </summary>
        void InitializeCore();

        bool Initialized { get; }

        void ResetFormTitle();

        string InitialTemplate { get; set; }

        /// <summary>
        /// TakeoffItemTypeHistory and SelectionSet are shared across the tools rather than created
        /// per tool.
        /// </summary>
        ITakeoffItemTypeHistory TakeoffItemTypeHistory { get; }
        ITakeoffSelectionSet SelectionSet { get; }

        /// <summary>
        /// Looks up a registered command by its identifier string.
        /// </summary>
        ACommand GetCommandByIdentifier(string id);

        void CheckCommand(string command, bool isChecked);

        /// <summary>
        /// Tells whether the plugin behind the given command is enabled.
        /// </summary>
        bool IsEnablePlugins(string plugincommand);

        /// <summary>
        /// FormInitialized is called once the main form exists; the Control properties below return
        /// its docked panels.
        /// </summary>
        void FormInitialized();
        Control ViewerControl { get; }
        Control BookmarksControl { get; }
        ICustomScaleTool CustomScaleTool { get; }
        IPropertiesControl PropertiesControl { get; }
        Control SearchControl { get; }
        Control ReportViewer { get; }
        Control Workbook { get; }
        Control TakeoffListPalette { get; }
        Control MarkupControl { get; }
        Control LayersControl { get; }
        Control ModelControl { get; }
        Control SymbolsControl { get; }
        Control NavigatorControl { get; }
        ITakeoffFileImport TakeoffFileImport { get; set; }

        // whether the sheets visiting(collect sheet wide information for project-wide takeoff list to use)
        // has to be fully publish before the Takeoff List is populated
        bool PublishNeedVisitingAllSheets { get; set; }

        /// <summary>
        /// Per-sheet dirty flag, keyed by section href; a dirty sheet must be visited again before
        /// project-wide lists are correct.
        /// </summary>
        bool GetSheetVisitingDirty(string href);

        void SetSheetVisitingDirty(string href, bool bFlag);

        /// <summary>
        /// True while any sheet still waits to be visited.
        /// </summary>
        bool HasPendingVisiting();

        void ClearSheetVisitingDirty();

        /// <summary>
        /// The need-handle flags are keyed by href, separate from the visiting-dirty flags, and are
        /// cleared on their own.
        /// </summary>
        void ClearSheetNeedHandles();

        /// <summary>
        /// Two overloads select the active viewer tool, by enum value or by name.
        /// </summary>
        void ChangeActiveTool(ViewerTool tool);
        void ChangeActiveTool(string tool);

        void SetSheetNeedHandle(string href, bool bFlag);

        bool GetSheetNeedHandle(string href);

        /// <summary>
        /// Tells whether sheet visiting is still required before the list can be published.
        /// </summary>
        bool NeedVisited();

        /// <summary>
        /// This variable gets set and used in new project command,
        /// so that markup controls in the viewer control can conditionally
        /// do things during the OnSectionPublished event to match the scenario
        /// of creating a project and preclude the markup controls from attempting to
        /// select a section from the project.
        /// </summary>
        bool Create { get; set; }
        /// <summary>
        /// When the Instance Editor is building the command stack, some commands may
        /// not want to be on the stack, such as the redo stack. This fires the "Undoing" event
        /// and allows subscribers to perform operations while the command stack is being built.
        /// </summary>
        void OnUndoing();
        /// <summary>
        /// Subscribers act during the undo, while the command stack is being built.
        /// </summary>
        event EventHandler Undoing;

        /// <summary>
        /// When the Instance Editor is building the command stack, some commands may
        /// not want to be on the stack, such as the redo stack. This fires the "Redoing" event
        /// and allows subscribers to perform operations while the command stack is being built.
        /// </summary>
        void OnRedoing();

        /// <summary>
        /// TakeoffCoreInitialized is raised once InitializeCore finishes.
        /// </summary>
        event EventHandler Redoing;
        event EventHandler TakeoffCoreInitialized;
        /// <summary>
        /// The context-menu events follow the menu's life in order: before it is built, while it is
        /// built, state update, shown, closed.
        /// </summary>
        event EventHandler<PreCreateContextMenuEventArgs> PreCreateContextMenu;
        event EventHandler<CreateUIContextMenuEventArgs> CreateContextMenu;
        event EventHandler<CreateUIContextMenuEventArgs> ContextMenuState;
        event EventHandler ShowContextMenu;
        event EventHandler CloseContextMenu;

        /// <summary>
        /// A block groups several commands so they are reported and undone as one unit.
        /// </summary>
        void OnCommandEvent(UndoableCommandBlock block);

        void OnCommandEvent(AUndoableCommand Cmd);

        /// <summary>
        /// Raised through the OnCommandEvent overloads.
        /// </summary>
        event CommandEventHandler CommandEvent;

        void Undo();

        void Redo();

        /// <summary>
        /// Produces takeoff entities from the model and returns the list of what was created.
        /// </summary>
        System.Collections.Generic.IList<ITakeoffEntity> DoModelTakeoff();

        /// <summary>
        /// Applies a template file; prompt and defaultMerge decide how conflicts with existing data
        /// are handled.
        /// </summary>
        void ApplyTemplate(string fileName, bool prompt, MergeChoice defaultMerge);

        string SelectTemplate(string initialDir);

        string[] GetTemplatesInDirectory(string path);

        void EnableCommand(string command, bool enabled);

        /// <summary>
        /// Clipboard used for cut, copy and paste on the canvas.
        /// </summary>
        IClipboard CanvasCCPClipboard { get; }

        /// <summary>
        /// Cleansout the Ctrl+Z/Ctrl+Y undo command stacks.
        /// </summary>
        void ClearCommandStack();

        ITakeoffInstanceEditor TakeoffInstanceEditor { get; set; }

        /// <summary>
        /// Database persistence for entities and their mapped properties.
        /// </summary>
        ITakeoffEntityDBHelper TakeoffEntityDbHelper { get; }

        IAutoTakeoffProcessor AutoTakeoffProcessor { get; }

        ISheetLegendProcessor SheetLegendProcessor { get; }

        IZoneProcessor ZoneProcessor { get; }

        ICompareProcessor CompareProcessor { get; }

        IMarkupCCPProcessor MarkupCCPProcessor { get; }

        ILabelProcessor LabelProcessor { get; }

        ITakeoffCommandsManager TakeoffCommandsManager{ get; }

        Events.ITakeoffEventManager TakeoffEventManager { get; }

        IToolsManager ToolsManager { get; }

        void EnableRotateCommand(bool enabled);

        /// <summary>
        /// Automatic saving, when enabled, happens at the interval given by AutoSaveInterval.
        /// </summary>
        bool AutoSaveEnabled { get; set; }

        TimeSpan AutoSaveInterval { get; set; }

        Events.CoreEvents.ICoreEventManager CoreEventManager { get; }

        Events.Documents.IDocumentEventManager DocumentEventManager { get; }

        Events.Projects.IProjectEventManager ProjectEventManager { get; }

        IGeometryProcessor GeometryProcessor{ get; }

        /// <summary>
        /// Shows or hides the progress indicator.
        /// </summary>
        void ShowProgress(bool show);
    }
}
