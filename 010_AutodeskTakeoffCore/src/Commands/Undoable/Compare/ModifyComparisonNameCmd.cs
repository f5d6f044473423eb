/*
 * Renames a comparison result as an undoable command by swapping the stored name with the current
 * one. After each swap the result is written to the active project's database and a
 * "ComparisonResultModified" document event is raised. Do, Undo and Redo all perform the same
 * swap, so the command flips back and forth between the two names.
 */
using System;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable.Compare
{
    /// <summary>
    /// Modify Comparison name command
    /// </summary>
    [DataOperation]
    public class ModifyComparisonNameCmd : AUndoableCommand
    {
        #region private variables
        private IComparisonResult mComparisonResult;
        private IDocumentEventManager mDocumentEventManager;
        private String mName; 
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        /// <param name="comparison"></param>
        /// <param name="newName"></param>
        public ModifyComparisonNameCmd(ITakeoffInstance takeoffInstance, IComparisonResult comparison, string newName)
            : base(takeoffInstance,false,true,false)
        {
            this.mDocumentEventManager = takeoffInstance.TakeoffCore.DocumentEventManager;
            this.mComparisonResult = comparison;
            this.mName = newName;
        }

        /// <summary>
        /// Do the Mmodify command execution
        /// </summary>
        public override void DoExecute()
        {
            // swap the name
            String tempName = mComparisonResult.ComparisonName;
            mComparisonResult.ComparisonName = mName;
            // Example: current name "A", stored new name "B". After the swap the result is named
            // "B" and mName holds "A", so the next call restores "A".
            mName = tempName;

            // update takeoff instance
            mComparisonResult.StoreInDatabase(TakeoffInstance.ActiveProject.ActiveDbConnection);
            mDocumentEventManager.Notify<ComparisonResultEventArgs>(
                "ComparisonResultModified",
                new ComparisonResultEventArgs(mComparisonResult));
        }

        /// <summary>
        /// Undo and Redo both call DoExecute, because one more swap restores whichever name mName
        /// holds at that moment.
        /// </summary>
        public override void Undo()
        {
            DoExecute();
        }

        public override void Redo()
        {
            DoExecute();
        }
    }
}
