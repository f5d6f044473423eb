namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Interop;

    /// <summary>
    /// This class implements Standard View Front/Top/Right 3D Views command
    /// </summary>
    internal class StandardViewFrontTopRightCommand : ACommand
    {
        /// <summary>
        /// Public constructor for StandardViewFrontTopRightCommand
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public StandardViewFrontTopRightCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // intentionally left blank
        }

        #region ACommand Members

        /// <summary>
        /// Handles the command execution
        /// </summary>
        public override void DoExecute()
        {
            //// handler for standard view front/top/right 3d listener
            if (this.TakeoffInstance.TakeoffCore.ViewerControl is CompositeViewer viewerControl)
            {
                // Does nothing unless the viewer is a CompositeViewer; the front/top/right 3D view
                // is requested in one call.
                viewerControl.ExecuteViewerCommand(CompositeViewer.ViewerCommand.E_VIEWERCOMMAND_STANDARDVIEWFRONTTOPRIGHT3D);
            }
        }

        #endregion
    }
}
