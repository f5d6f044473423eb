/*
 * Switches the document browser to its large-thumbnail view and keeps the view-mode commands
 * exclusive. DoExecute acts only when the instance, its core and the content browser are present.
 * It sets the browser view, clears the checked state of the detail, list and small-thumbnail
 * commands, then checks itself.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities;
    using Autodesk.Takeoff.Utilities.Types;

    /// <summary>
    /// Represents the ViewDocumentsAsLargeThumb command.
    /// </summary>
    internal class ViewDocumentsAsLargeThumbCommand : ACommand
    {
        /// <summary>
        /// Initializes a new instance of the ViewDocumentsAsLargeThumbCommand class.
        /// </summary>
        /// <param name="takeoffInstance">Takeoff instance</param>
        public ViewDocumentsAsLargeThumbCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        #region ACommand methods

        /// <summary>
        /// Executes the ViewDocumentsAsLargeThumb operation
        /// </summary>
        public override void DoExecute()
        {
            if ((this.TakeoffInstance != null) && (this.TakeoffInstance.TakeoffCore != null)
                && (this.TakeoffInstance.TakeoffForm.HContentBrowser != null))
            {
                // The browser receives the view as the enum member's name string, not the enum
                // value.
                this.TakeoffInstance.TakeoffForm.HContentBrowser.SetCurrentView(DocumentViewType.LargeThumbnail.ToString());

                // The other view modes are unchecked first so that only this command ends up
                // checked.
                this.SetDependentCommandState(false);
                this.Checked = true;
            }
        }

        /// <summary>
        /// Gives the same checked state to each of the three other view commands, looked up by
        /// identifier from the core.
        /// </summary>
        private void SetDependentCommandState(bool bState)
        {
            ACommand cmd = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCDETAIL");
            cmd.Checked = bState;

            cmd = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLIST");
            cmd.Checked = bState;

            cmd = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCSMALLTHUMB");
            cmd.Checked = bState;
        }
        #endregion
    }
}
