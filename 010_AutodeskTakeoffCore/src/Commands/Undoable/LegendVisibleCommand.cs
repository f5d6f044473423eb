/*
 * Flips the legend visibility flag of each listed section in a shared map, updates the viewer for
 * the section currently shown and raises LegendVisibilityChanged. Each run is a pure toggle, so
 * Undo and Redo simply run it again.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    public class LegendVisibleCommand : AUndoableCommand
    {
        /// <summary>
        /// The dictionary the handler read; entries are changed in place, so the caller sees the
        /// new flags.
        /// </summary>
        private Dictionary<string, bool> mLegendVisibility;
        private IList<string> mSecHrefs;

        public LegendVisibleCommand(ITakeoffInstance takeoffInstance, Dictionary<string, bool> legendVisibility,IList<string> secHrefs)
            : base(takeoffInstance)
        {
            this.mLegendVisibility = legendVisibility;
            this.mSecHrefs = secHrefs;

        }
        public override void DoExecute()
        {
            CompositeViewer viewerCtrl = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (viewerCtrl != null)
            {
                string curHref = viewerCtrl.CurrentSectionHref;
                foreach (string Href in mSecHrefs)
                {                    
                    // The indexer throws for an href not in the map, so the list must name only
                    // mapped sections.
                    mLegendVisibility[Href] = !mLegendVisibility[Href];
                    // Only the section currently shown touches the viewer; the others just change
                    // their flag.
                    if (Href == curHref)
                    {
                        // When the legend is becoming visible it is refreshed first, so it appears
                        // with current content.
                        if (mLegendVisibility[curHref])
                        {
                            mTakeoffInstance.TakeoffCore.SheetLegendProcessor.UpdateSheetLegend();
                        }
                        viewerCtrl.SetLegendVisibility(mLegendVisibility[curHref]);
                    }                    
                }
            }
            // Raised even when no CompositeViewer is present, although then no flags changed.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<LegendVisibilityChangedEventArgs>("LegendVisibilityChanged",new LegendVisibilityChangedEventArgs(mSecHrefs));
        }

        public override void Redo()
        {
            this.Execute();
        }

        public override void Undo()
        {
            this.Execute();            
        }
    }
}
