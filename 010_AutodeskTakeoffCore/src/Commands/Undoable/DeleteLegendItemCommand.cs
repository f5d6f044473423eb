/*
 * Removes legend items from the composite viewer and puts them back on undo. Both directions send
 * the same item list to UpdateLegend, with a delete or a create action key.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// command: delete items from the legend
    /// </summary>
    class DeleteLegendItemCommand : AUndoableCommand
    {
        #region Members
        /// <summary>
        /// legend item
        /// </summary>
        IList<LegendItemData> mData;
       
        #endregion

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="takeoffInstance">parent object</param>
        public DeleteLegendItemCommand(ITakeoffInstance takeoffInstance, IList<LegendItemData> data)
            : base(takeoffInstance)
        {
            mData = data;
        }
        #endregion

        #region Override Functions

        /// <summary>
        /// DoExecute
        /// </summary>
        public override void DoExecute()
        {
            // This command requires the core's viewer control to be a CompositeViewer, because the
            // cast result is used directly.
            CompositeViewer control = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            control.UpdateLegend("DELETELEGENDITEM", mData);
        }

        /// <summary>
        /// undo
        /// </summary>
        public override void Undo()
        {
            CompositeViewer control = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            // Undo re-creates the items from the list captured at construction, so that list must
            // still describe them.
            control.UpdateLegend("CREATELEGENDITEM", mData);
        }

        /// <summary>
        /// redo
        /// </summary>
        public override void Redo()
        {
            // Redo deletes the items again through Execute.
            Execute();
        }
        #endregion
    }
}
