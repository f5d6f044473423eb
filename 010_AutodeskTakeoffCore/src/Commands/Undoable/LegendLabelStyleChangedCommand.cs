/*
 * Makes an undoable change to the sheet legend's label style: it sets the new or old
 * EntityNameStyle on the composite viewer, then rebuilds one section's legend through
 * SheetLegendProcessor. The section is whichever one the viewer showed when the command was
 * constructed, so Undo and Redo refresh that section even if another one is on screen later.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    internal class LegendLabelStyleChangedCommand : AUndoableCommand
    {
        private EntityNameStyle mOldEntityNameStyle ;
        private EntityNameStyle mNewEntityNameStyle;

        private string mSectionHref = null;

        public LegendLabelStyleChangedCommand(ITakeoffInstance takeoffInstance, int oldValue, int newValue) :
            base(takeoffInstance) 
        {
            // The ints are cast with no range check, so any value becomes an EntityNameStyle.
            mOldEntityNameStyle = (EntityNameStyle)oldValue;
            mNewEntityNameStyle = (EntityNameStyle)newValue;

            CompositeViewer viewer = takeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if(viewer != null)
                mSectionHref = viewer.CurrentSectionHref;
        }

        public override void DoExecute()
        {
            // The legend is refreshed after the new style is set, as after the old one is
            // restored in Undo.
            SetLegendLabelStyle(mNewEntityNameStyle);

            TakeoffInstance.TakeoffCore.SheetLegendProcessor.ReUpdateSheetLegend(mSectionHref);
        }

        public override void Undo()
        {
            SetLegendLabelStyle(mOldEntityNameStyle);

            TakeoffInstance.TakeoffCore.SheetLegendProcessor.ReUpdateSheetLegend(mSectionHref);
        }

        public override void Redo()
        {
            base.Execute();
        }

        private void SetLegendLabelStyle(EntityNameStyle styleValue)
        {
            CompositeViewer viewer = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (viewer != null)
                viewer.SetLegendLabelStyle((int)styleValue);
        }
    }
}
