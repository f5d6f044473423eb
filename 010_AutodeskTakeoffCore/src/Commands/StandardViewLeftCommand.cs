namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Interop;

    /// <summary>
    /// This class implements the Standard View Left command.
    /// </summary>
    internal class StandardViewLeftCommand : ACommand
    {
        /// <summary>
        /// public constructor for Standard View Left command
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public StandardViewLeftCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // intentionally left blank
        }

        /// <summary>
        /// Handles the command execution
        /// </summary>
        public override void DoExecute()
        {
            //// handler for standard view left listener
            if (this.TakeoffInstance.TakeoffCore.ViewerControl is CompositeViewer viewerControl)
            {
                // Does nothing when the viewer is not a CompositeViewer, so the command is
                // harmless with any other viewer type.
                viewerControl.ExecuteViewerCommand(CompositeViewer.ViewerCommand.E_VIEWERCOMMAND_STANDARDVIEWLEFT);
            }
        }
    }
}
