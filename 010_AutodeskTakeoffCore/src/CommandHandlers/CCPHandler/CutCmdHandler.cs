/*
 * Cuts the current selection to the clipboard as one undoable step. OnCommand reads from the
 * context whether the cut comes from the canvas, gathers the selected entities and runs the cut
 * error check. It then reuses CopyCmdHandler.DoCopyEntity to fill a shared DataObject and undo
 * block. On canvas cuts it also moves markups through the markup processor. The clipboard is
 * written only when entity or markup data was produced, and the undo block is pushed only when it
 * holds commands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;

namespace Autodesk.Takeoff.Core.CommandHandlers.CCPHandler
{
    class CutCmdHandler : CmdHandler
    {
        public CutCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            // Any other context type leaves isCanvasCopy false, so the cut is taken from the
            // selected takeoff entities rather than from the current section.
            CopyPasteCmdContext copyPasteCmdContext = context as CopyPasteCmdContext;
            bool isCanvasCopy = false;
            if (copyPasteCmdContext != null)
            {
                isCanvasCopy = copyPasteCmdContext.IsCanvasOperation;
            }

            UndoableCommandBlock undoBlock = new UndoableCommandBlock();

            DataObject dataObj = new DataObject();

            IList<ITakeoffEntity> entities = GetCuttingEntities(isCanvasCopy);

            // Check Error
            if (!Autodesk.Takeoff.Core.CCP.CCPErrorFilter.CheckCutError(entities, isCanvasCopy))
            {
                // A failed error check returns before anything is written, leaving the clipboard
                // and undo history untouched.
                return;
            }

            // cut the entities
            if (!CopyCmdHandler.DoCopyEntity(TakeoffInstance, entities, isCanvasCopy, false, dataObj, undoBlock))
            {
                return;
            }
            // Cut the selected entities
            if (isCanvasCopy)
            {
                // Runs after the copy so the markup data goes into the same DataObject that
                // already holds the entity data.
                DoCutADRMarkup(TakeoffInstance, dataObj);
            }

            if (dataObj.GetDataPresent("ADRMARKUPCONTAINS") || dataObj.GetDataPresent("ENTITIESCONTAINS"))
            {
                // Whether copy is from:
                // 1. canvas or
                // 2. ENQ toolbar
                dataObj.SetData("CANVASCOPY", isCanvasCopy);

                dataObj.SetData("TAKEOFFINSTANCEIDENTIFIER", TakeoffInstance.ActiveProject);

                // Passing false to SetDataObject means the data is not kept on the clipboard after
                // the application exits.
                Clipboard.SetDataObject(dataObj, false);
            }

            // If there any measurments to be cut, add design-review command
            if (isCanvasCopy && dataObj.GetDataPresent("ADRMARKUPCONTAINS"))
            {
                // Added after whatever the copy step put in the block, so it comes last when the
                // block runs.
                DesignReviewCommand designReviewCommand = new DesignReviewCommand(TakeoffInstance, false, true, false);
                undoBlock.AddCommand(designReviewCommand);
            }

            // Post the cut command
            if (undoBlock.CommandList.Count > 0)
            {
                PushCommand(undoBlock);
            }
        }

        private IList<ITakeoffEntity> GetCuttingEntities(bool isCanvasCopy)
        {
            IList<ITakeoffEntity> entities = null;
            if (isCanvasCopy)
            {
                // Canvas cuts are limited to selected objects on the section open in the editor;
                // other cuts take every selected takeoff entity.
                TakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideSelectedObjectsOnSection
                    (TakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref, ref entities);
            }
            else
            {
                TakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffEntity(TakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref entities);
            }

            return entities;
        }

        internal static void DoCutADRMarkup(ITakeoffInstance takeoffInstance, IDataObject obj)
        {
            // Markups are cut only when the current section href contains "ePlot"; for any other
            // section nothing is done and no markup data is added here.
            if (takeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref.Contains("ePlot"))
            {
                takeoffInstance.TakeoffCore.MarkupCCPProcessor.Cut(obj);
            }
        }
    }
}
