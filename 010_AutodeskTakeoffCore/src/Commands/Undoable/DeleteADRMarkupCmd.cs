/*
 * Undoable command that tells the composite viewer to delete every redline markup in one viewer
 * command.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.DataModel;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Command to Delete ADR markups from viewer
    /// </summary>
    [DataOperationAttribute()]
    public class DeleteADRMarkupCmd : AUndoableCommand
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DeleteADRMarkupCmd(Common.Interfaces.ITakeoffInstance instance)
            : base(instance, false, true, false)
        {
            Enabled = true;
        }
        #endregion

        #region AUndoableCommand : Abstract Methods Implementation

        public override void Undo()
        {
        }

        #endregion Abstract Methods Implementation

        public override void  DoExecute()
        {
            // Requires the core's viewer control to be a CompositeViewer. Otherwise the cast gives
            // null and the next call throws.
            Autodesk.Takeoff.Interop.CompositeViewer takeoffViewer = TakeoffInstance.TakeoffCore.ViewerControl as Autodesk.Takeoff.Interop.CompositeViewer;

            // No markups are listed or passed here. The viewer removes them all itself.
            takeoffViewer.ExecuteViewerCommand(Interop.CompositeViewer.ViewerCommand.cmdTakeoffRedline_DeleteAllRedline);
        }
    }
}
