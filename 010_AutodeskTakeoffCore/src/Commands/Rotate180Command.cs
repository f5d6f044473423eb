/*
 * Rotates the view in the composite viewer by 180 degrees. The command is disabled when it is
 * built, and it has no effect when the core's viewer control is not a CompositeViewer.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    class Rotate180Command : ACommand
    {
        #region Constructors
        public Rotate180Command(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance) 
        {
            Enabled = false;
        }
        #endregion

        public override void DoExecute()
        {
            CompositeViewer control = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (control != null)
                control.ExecuteViewerCommand(CompositeViewer.ViewerCommand.Rotate180);
        }
    }
}
