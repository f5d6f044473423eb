/*
 * Maps command names to handler objects and forwards each incoming command with its context to the
 * matching handler. Every handler is created once, in the constructor, from the same takeoff
 * instance, and the same instance is reused for every later call with that name. Lookup is by
 * exact string: some keys come from CommandIdentifiers constants and others are upper-case
 * literals written inline. A name that was never registered is ignored without error, so callers
 * get no signal that nothing ran.
 */
namespace Autodesk.Takeoff.Core {
    using System.Collections.Generic;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.CommandHandlers;
    using Autodesk.Takeoff.Core.CommandHandlers.CCPHandler;
    using Autodesk.Takeoff.Core.CommandHandlers.SectionHandler;
    /// <summary>
    /// Holds no per-command state; all command-specific behaviour lives in the handlers it stores.
    /// </summary>
    public class TakeoffCommandsManager : ITakeoffCommandsManager {
        /// <summary>
        /// Passed to every handler's constructor, so all registered handlers share this one takeoff
        /// instance.
        /// </summary>
        private ITakeoffInstance mApplicationInstance;
        /// <summary>
        /// Uses the default string comparer, which is ordinal and case-sensitive, so "IMPORT" and
        /// "Import" would be different keys.
        /// </summary>
        private Dictionary<string, CmdHandler> mCommands = new Dictionary<string, CmdHandler>();

        public TakeoffCommandsManager(
            ITakeoffInstance takeoffInstance) {
            // This must be assigned before the registrations below run, because every handler
            // constructor receives it.
            this.mApplicationInstance = takeoffInstance;
            // All handlers are built eagerly here, so creating the manager costs one construction
            // per entry, and a failure in any handler constructor fails the whole manager.
            this.IntialCommands();
        }

        /// <summary>
        /// Dispatches by exact name; the handler runs synchronously on the caller's thread and its
        /// result, if any, is not surfaced here.
        /// </summary>
        public void ExcuteCommand(string command, CmdContext context) {
            // An unknown command is a silent no-op rather than an error, so a misspelled name
            // simply does nothing.
            if (!this.mCommands.ContainsKey(command)) {
                return;
            }

            // The key is known to exist at this point, so the indexer cannot throw.
            CmdHandler handler = this.mCommands[command];
            // A null handler is skipped too; none are registered as null below, but the check
            // keeps dispatch from throwing if one were.
            if (handler != null) {
                handler.OnCommand(context);
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so each name below must be
        /// unique or the constructor throws; registration order has no effect on lookup.
        /// </summary>
        private void IntialCommands() {
            // Handlers from here on are keyed by CommandIdentifiers constants, whose string values
            // decide what callers must pass to ExcuteCommand.
            this.mCommands.Add(
                CommandIdentifiers.CreateTakeoffGroupCmd,
                new CreadTakeoffGroupCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.CreateTakeoffLinearObjectCmd,
                new CreateTakeoffLinearObjectCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.CreateTakeoffAreaObjectCmd,
                new CreateTakeoffAreaObjectCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.CreateTakeoffCountObjectCmd,
                new CreateTakeoffCountObjectCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.CreateItemCmd,
                new CreateTakeoffItemCmdHandler(this.mApplicationInstance));
            // One shared handler instance serves every delete request, so any state it keeps
            // carries over between calls.
            this.mCommands.Add(
                CommandIdentifiers.DeleteCmd,
                new DeleteEntityCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.ShowPropertiesCmd,
                new TakeoffEntityPropertiesCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.RedefineItemCmd,
                new RedefineItemCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.MapObjectCmd,
                new MapObjectCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.WBSModifyCmd,
                new TakeoffEntityWBSModifyCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.NameModifyCmd,
                new TakeoffEntityNameModifyCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.ComplexityModifyCmd,
                new ModifyComplexityCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.CostModifyCmd,
                new TakeoffItemCostModifyCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.TakeoffValueModifyCmd,
                new TakeoffValueModifyCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.AutoFillFormulaCmd,
                new AutoFillFormulaCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.ResetValueCmd,
                new ResetValueCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.DimensionUnitChangedCmd,
                new DimensionUnitChangedCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.WorkbookFilterChangedCmd,
                new WorkbookFilterChangedCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.AddComponentCmd,
                new AddComponentCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.ObjectPropertyModfiyCmd,
                new ObjectPropertyModifyCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.QuantityModifyCmd,
                new TakeoffEntityQuantityModifyCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.RemarksModifyCmd,
                new TakeoffEntityRemarksModifyCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.TimeModifyCmd,
                new TakeoffItemTimeModifyCmdHandler(this.mApplicationInstance));
            // Cut, copy and paste get separate handler classes but the same shared takeoff
            // instance.
            this.mCommands.Add(
                CommandIdentifiers.CutCmd,
                new CutCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.CopyCmd,
                new CopyCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.PasteCmd,
                new PasteCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.AssignmentCmd,
                new AssignmentCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.UnassignmentCmd,
                new UnassignmentCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.AssimilateCmd,
                new AssimilateCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.DragDropAssignmentCmd,
                new DragDropAssignmentCmdHandler(this.mApplicationInstance));
            // The same handler class is registered under two names; the only difference is the
            // boolean passed in, true here and false for the entry below.
            this.mCommands.Add(
                CommandIdentifiers.DuplicateEntityCmd,
                new TakeoffEntityDuplicateCmdHandler(this.mApplicationInstance, true));
            // A separate instance from the one above, so the two duplicate commands do not share
            // handler state.
            this.mCommands.Add(
                CommandIdentifiers.DuplicateEntityWithoutObjectsCmd,
                new TakeoffEntityDuplicateCmdHandler(this.mApplicationInstance, false));
            this.mCommands.Add(
                CommandIdentifiers.MergeEntityCmd,
                new TakeoffEntityMergeCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.MoveEntityCmd,
                new TakeoffEntityMoveCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.EntityVisibleChangedCmd,
                new TakeoffEntityVisibleCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.EntityLockedChangedCmd,
                new TakeoffEntityLockCmdHandler(this.mApplicationInstance));
            // Registered under its own constant, apart from DragDropAssignmentCmd, with a
            // different handler class.
            this.mCommands.Add(
               CommandIdentifiers.DragDopEntityCmd,
               new DragDropEntityCmdHandler(this.mApplicationInstance));
            // Keyed by an inline literal rather than a CommandIdentifiers constant; callers must
            // pass exactly this spelling and case.
            this.mCommands.Add(
                "CreateItemFromSelection",
                new CreateItemFromSelectionCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.SelectObjectCmd,
                new SelectObjectCmdHandler(this.mApplicationInstance));
            // Upper-case literal keys like this one are matched exactly, with no case folding.
            this.mCommands.Add(
                "SAVEPROJECTASTEMPLATE",
                new SaveProjectAsTemplateCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                "ADDTEMPLATE",
                new AddTemplateCmdHandler(this.mApplicationInstance));
            // Another literal key; renaming it here without changing callers would make their
            // requests fall through the unknown-command return.
            this.mCommands.Add(
                "IMPORT", 
                new ImportFileCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.DeleteSectionCmd, 
                new DeleteSectionCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                "NEWFOLDER", 
                new NewFolderCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                "OPEN", 
                new OpenCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                "OPENSAMPLES", 
                new OpenSamplesCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.ContextualToolbarADRCmd, 
                new ContextualToolbarADRCmdHandler(this.mApplicationInstance));
            // Legend visibility and legend properties use two literal keys and two handler
            // classes.
            this.mCommands.Add(
                "LEGENDVISIBLE", 
                new LegendVisibleHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.CanvasToolsHandler, 
                new CanvasToolsHandler(this.mApplicationInstance));
            this.mCommands.Add(
                "CHANGELEGENDPROPERTY", 
                new LegendPropertiesHandler(this.mApplicationInstance));
            // The four sheet comparison commands (create, delete, rename, visibility) are all
            // literal keys, each with its own handler class.
            this.mCommands.Add(
                "CREATESHEETCOMPARE", 
                new CreateSheetCompareCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                "DELETESHEETCOMPARE", 
                new DeleteSheetComparisonResultCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                "MODIFYSHEETCOMPARENAME", 
                new ModifySheetComparisonNameCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                "MODIFYSHEETCOMPAREVISIBLE", 
                new ModifySheetComparisonVisibleCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                "TIMERATEMODIFY",
                new TimeRateModifyCmdHandler(this.mApplicationInstance));
            // Section copy, paste and cut use handlers separate from the entity-level CutCmd,
            // CopyCmd and PasteCmd registered earlier.
            this.mCommands.Add(
                CommandIdentifiers.CopySectionCmd,
                new CopySectionCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.PasteSectionCmd,
                new PasteSectionCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.CutSectionCmd,
                new CutSectionCmdHandler(this.mApplicationInstance));
            // Three model takeoff entries, each under its own constant and handler class.
            this.mCommands.Add(
                CommandIdentifiers.ModelTakeoffCmd, 
                new ModelTakeoffCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.ModelPaletteTakeoffCmd, 
                new ModelPaletteTakeoffCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.ModelPaletteTakeoffToItemCmd,
                new ModelPaletteTakeoffToItemCmdHandler(this.mApplicationInstance));
            // Prefixed and unprefixed renaming are split into two handler classes rather than one
            // class with a flag.
            this.mCommands.Add(
                CommandIdentifiers.RenameObjectsWithPrefixCmd,
                new RenameObjectsWithPrefixCmdHandler(this.mApplicationInstance));
            this.mCommands.Add(
                CommandIdentifiers.RenameObjectsWithoutPrefixCmd,
                new RenameObjectsWithoutPrefixCmdHandler(this.mApplicationInstance));
            // One of three registrations of RelabelDescriptionCmdHandler; each gets its own
            // instance and a different RelabelDescriptionType value.
            this.mCommands.Add(
                CommandIdentifiers.RelabelDescriptionSameLabelCmd,
                new RelabelDescriptionCmdHandler(this.mApplicationInstance,
                                                 RelabelDescriptionType.SameLabelForAll));
            // Same handler class as above, given LabelAndNumbers.
            this.mCommands.Add(
                CommandIdentifiers.RelabelDescriptionLabelAndNumberCmd, 
                new RelabelDescriptionCmdHandler(this.mApplicationInstance,
                                                 RelabelDescriptionType.LabelAndNumbers));
            // Third instance of the same class, given NumbersOnly.
            this.mCommands.Add(
                CommandIdentifiers.RelabelDescriptionNumberOnlyCmd, 
                new RelabelDescriptionCmdHandler(this.mApplicationInstance,
                                                 RelabelDescriptionType.NumbersOnly));
            // The last registration; any new command needs a unique key added in this method.
            this.mCommands.Add(
                CommandIdentifiers.LabelContextualToolbarADRCmd,
                new LabelCmdHandler(this.mApplicationInstance));
        }
    }
}
