/*
 * Turns the viewer to its standard right view by sending ViewerStandardViewRight to the core's
 * viewer control.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    class StandardViewRightCommand : ACommand
    {
        public StandardViewRightCommand( ITakeoffInstance takeoffInstance )
            : base( takeoffInstance )
        {
        }

        public override void DoExecute()
        {
            // If the viewer control is not a CompositeViewer, the cast gives null and nothing
            // happens.
            Interop.CompositeViewer viewer = base.TakeoffInstance.TakeoffCore.ViewerControl as Interop.CompositeViewer;

            if( viewer != null )
            {
                viewer.ExecuteViewerCommand( Interop.CompositeViewer.ViewerCommand.ViewerStandardViewRight );
            }
        }
    }
}
