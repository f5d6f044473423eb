/*
 * Rotates the current view to the left through the composite viewer; it starts disabled until
 * something else enables it.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    class RotateLeftCommand : ACommand
    {
        public RotateLeftCommand(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        public override void DoExecute()
        {
            // ViewerControl may be another kind of control, and in that case the as-cast gives
            // null and the command does nothing.
            CompositeViewer composite = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (composite != null)
                composite.ExecuteViewerCommand(CompositeViewer.ViewerCommand.RotateLeft);
        }
    }
}
