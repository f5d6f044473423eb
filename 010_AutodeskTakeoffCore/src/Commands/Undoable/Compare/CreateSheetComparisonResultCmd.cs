/*
 * Undoable command that adds a sheet comparison result to the project. It registers the result
 * with the compare processor, stores it in the active database, and raises a created event
 * followed by a selected event. Undo deletes each markup's geometry, removes the result from the
 * processor and the database, and raises a deleted event. Redo rebuilds the compare geometry and
 * then re-adds the result, but it raises no selected event.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;

using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable.Compare
{
    [DataOperation()]
    class CreateSheetComparisonResultCmd : AUndoableCommand
    {
        private ICompareProcessor mCompareProcessor;
        private IGeometryProcessor mGeometryProcessor;
        private IComparisonResult mComparisonResult;
        private Autodesk.Takeoff.Common.Events.Documents.IDocumentEventManager mDocumentEventManager;

        public CreateSheetComparisonResultCmd(ITakeoffInstance takeoffInstance, IComparisonResult comparison)
            :base(takeoffInstance,false, true,false)
        {
            mCompareProcessor = takeoffInstance.TakeoffCore.CompareProcessor;
            mGeometryProcessor = takeoffInstance.TakeoffCore.GeometryProcessor;
            mDocumentEventManager = takeoffInstance.TakeoffCore.DocumentEventManager;
            mComparisonResult = comparison;
        }

        public override void DoExecute()
        {
            AddComparisonResult();

            // The selected event fires only on first execution and only after the created event,
            // so listeners see the result exist before it is selected.
            mDocumentEventManager.Notify("ComparisonResultSelected",
                                         new ComparisonResultEventArgs(mComparisonResult));
        }

        public override void Undo()
        {
            foreach (IMarkup mk in mComparisonResult.Markups)
            {
                // Only geometry is deleted; the result keeps its markups, so Redo can rebuild
                // their geometry from it.
                mGeometryProcessor.DeleteGeometryData(mk, true);
            }

            mCompareProcessor.RemoveResult(mComparisonResult);
            mComparisonResult.RemoveFromDatabase(TakeoffInstance.ActiveProject.ActiveDbConnection);

            mDocumentEventManager.Notify("ComparisonResultDeleted",
                                    new ComparisonResultEventArgs(mComparisonResult));
        }

        public override void Redo()
        {
            // The geometry removed by Undo must exist again before the result is re-added.
            mGeometryProcessor.CreateCompareGeometryData(mComparisonResult);
            AddComparisonResult();
        }

        private void AddComparisonResult()
        {
            mCompareProcessor.AddResult(mComparisonResult);
            mComparisonResult.StoreInDatabase(TakeoffInstance.ActiveProject.ActiveDbConnection);

            mDocumentEventManager.Notify("ComparisonResultCreated",
                                    new ComparisonResultEventArgs(mComparisonResult));
        }
    }
}
