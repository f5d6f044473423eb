/*
 * Sets the viewer to the front-bottom-left standard view by sending that viewer command to the
 * composite viewer.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class StandardViewFrontBottomLeftCommand : ACommand
    {
        public StandardViewFrontBottomLeftCommand(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            CompositeViewer compositeViewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            // When the viewer control is not a CompositeViewer, the cast gives null and the
            // command does nothing.
            if (compositeViewer != null)
            {
                compositeViewer.ExecuteViewerCommand(CompositeViewer.ViewerCommand.StandardViewCommandFRONTBOTTOMLEFT);
            }
        }
    }
}
