/*
 * An undoable command that creates legend items by sending its held list to the CompositeViewer
 * with CREATELEGENDITEM. It undoes them by sending the same list with DELETELEGENDITEM.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    public class CreateLegendItemCommand: AUndoableCommand
    {
        /// <summary>
        /// Only the list reference is kept, so later changes the caller makes to the list also
        /// change what Undo deletes and what Data returns.
        /// </summary>
        private IList<LegendItemData> mData;

        public CreateLegendItemCommand(ITakeoffInstance takeoffInstance,IList<LegendItemData> data)
			: base(takeoffInstance)
		{
            mData = data;
		}

		public override void DoExecute()
		{
		    CompositeViewer viewer = mTakeoffInstance.TakeoffCore.ViewerControl as Interop.CompositeViewer;
            viewer.UpdateLegend("CREATELEGENDITEM", mData);      
        }

		public override void Undo()
		{
            CompositeViewer viewer = mTakeoffInstance.TakeoffCore.ViewerControl as Interop.CompositeViewer;
            viewer.UpdateLegend("DELETELEGENDITEM", mData); 
		}

        public override void Redo()
        {
            // Redo goes through the base Execute rather than calling DoExecute directly.
            base.Execute();
        }

        public IList<LegendItemData> Data
        {
            get { return mData; }
        }
    }
}
