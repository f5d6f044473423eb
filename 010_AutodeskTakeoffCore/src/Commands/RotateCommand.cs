/*
 * Rotates the viewer 90 degrees clockwise when the takeoff core's viewer control is a composite
 * viewer. The command starts out disabled.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class RotateCommand : ACommand
    {
        public RotateCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        public override void DoExecute()
        {
            CompositeViewer viewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            // With any other viewer type, running the command does nothing.
            if (viewer != null)
            {
                viewer.ExecuteViewerCommand(CompositeViewer.ViewerCommand.CW90Degree);
            }
        }
    }
}
