/*
 * Sets the composite viewer's current tool to SnapshotCanvas when run; if the viewer control is of
 * another type, nothing changes. No enabled or checked state is set here.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Interop;
    using Autodesk.Takeoff.Utilities.Common;

    internal class SnapshotCanvasCommand : ACommand
    {
        public SnapshotCanvasCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            CompositeViewer viewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;

            if (viewer != null)
            {
                viewer.CurrentViewerTool = ViewerTool.SnapshotCanvas;
            }
        }
    }
}
