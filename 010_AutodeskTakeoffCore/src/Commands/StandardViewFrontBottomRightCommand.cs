/*
 * Switches the viewer to the standard front-bottom-right view. The command starts enabled.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    class StandardViewFrontBottomRightCommand : ACommand
    {
        public StandardViewFrontBottomRightCommand(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        public override void DoExecute()
        {
            // The view change applies only when ViewerControl is a CompositeViewer; for any other
            // control the cast gives null and nothing happens.
            CompositeViewer composite = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (composite != null)
                composite.ExecuteViewerCommand(CompositeViewer.ViewerCommand.ViewStandardFrontBottomRight);
        }
    }
}
