/*
 * Switches the composite viewer to its front-top-left standard view. Enabled is left at the base
 * default, and the command does nothing when the core's viewer control is not a CompositeViewer.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    class StandardViewFrontTopLeftCommand : ACommand
    {
        #region Constructors
        public StandardViewFrontTopLeftCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance) { }
        #endregion

        public override void DoExecute()
        {
            CompositeViewer control = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (control != null)
                control.ExecuteViewerCommand(CompositeViewer.ViewerCommand.StandardViewFrontTopLeft);
        }
    }
}
