/*
 * Undoable command that removes a sheet comparison result. It deletes the geometry of each of the
 * result's markups, removes the result from the compare processor and the active database, and
 * raises a deleted event. The result object and its markups stay in memory. This lets Undo rebuild
 * the geometry, re-add and re-store the result, and raise a created event. Redo simply repeats
 * DoExecute.
 */
using System.Linq;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;

using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable.Compare
{
    [DataOperation()]
    class DeleteSheetComparisonResultCmd : AUndoableCommand
    {
        private ICompareProcessor mCompareProcessor;
        private IGeometryProcessor mGeometryProcessor;
        private IComparisonResult mComparisonResult;
        private Autodesk.Takeoff.Common.Events.Documents.IDocumentEventManager mDocumentEventManager;

        /// <summary>
        /// The processors and the event manager are captured once here and reused by every Do, Undo
        /// and Redo.
        /// </summary>
        public DeleteSheetComparisonResultCmd(ITakeoffInstance takeoffInstance, IComparisonResult comparison)
            :base(takeoffInstance,false, true,false)
        {
            mCompareProcessor = takeoffInstance.TakeoffCore.CompareProcessor;
            mGeometryProcessor = takeoffInstance.TakeoffCore.GeometryProcessor;
            mDocumentEventManager = takeoffInstance.TakeoffCore.DocumentEventManager;
            mComparisonResult = comparison;
        }

        public override void DoExecute()
        {
            foreach (IMarkup mk in mComparisonResult.Markups)
            {
                // We only remove geometry not to remove the markup from DB or data structure.
                // The markup structures (IMarkup) are still needed for Undo operation if user choose to undo this process.
                mGeometryProcessor.DeleteGeometryData(mk, true);
            }

            // Removal from the processor comes before the database delete, and both act on the
            // result object captured by the constructor.
            mCompareProcessor.RemoveResult(mComparisonResult);
            mComparisonResult.RemoveFromDatabase(TakeoffInstance.ActiveProject.ActiveDbConnection);

            mDocumentEventManager.Notify("ComparisonResultDeleted",
                                    new ComparisonResultEventArgs(mComparisonResult));

        }

        public override void Undo()
        {
            // Geometry is rebuilt from the retained result before the result is registered again,
            // which reverses the order used in DoExecute.
            mGeometryProcessor.CreateCompareGeometryData(mComparisonResult);
            mCompareProcessor.AddResult(mComparisonResult);
            mComparisonResult.StoreInDatabase(TakeoffInstance.ActiveProject.ActiveDbConnection);

            mDocumentEventManager.Notify("ComparisonResultCreated",
                                    new ComparisonResultEventArgs(mComparisonResult));
        }

        public override void Redo()
        {
            // Redo repeats DoExecute, which works because the result and its markups survive Undo
            // unchanged.
            DoExecute();
        }
    }
}
