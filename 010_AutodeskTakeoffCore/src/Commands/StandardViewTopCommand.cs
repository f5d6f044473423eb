/*
 * Asks the composite viewer to switch to its top standard view; the command itself keeps no state.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// StandardViewTopCommand
    /// </summary>
    class StandardViewTopCommand : ACommand
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        public StandardViewTopCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// StandardViewTopCommand
        /// </summary>
        public override void DoExecute()
        {
            CompositeViewer viewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            // Only a CompositeViewer accepts this viewer command, so any other viewer control
            // makes the command do nothing.
            if (viewer != null)
            {
                viewer.ExecuteViewerCommand(CompositeViewer.ViewerCommand.cmdShowTop);
            }
        }
    }
}
